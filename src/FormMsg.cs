/*
 * Builds a message dialog from a title, a text, a button set and an icon. The two shorter
 * constructors fill in OK, Information and the first button as defaults. The button set is either
 * one OK button, Yes/No or OK/Cancel. Each button carries the DialogResult that ShowDialog
 * returns, and CancelButton maps Escape to the only button or to the second one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Report1
{
    /// <summary>
    /// The program's message dialog. ShowDialog returns the DialogResult of the button pressed.
    /// </summary>
    public partial class FormMsg : Form
    {
        public FormMsg(string title, string text)
            : this(title, text, Form1.MessageBtn.MsgBtn_Ok, Form1.MessageIcon.MsgIcon_Information)
        {
        }

        public FormMsg(string title, string text, Form1.MessageBtn buttons, Form1.MessageIcon icon)
            : this(title, text, buttons, icon, 1)
        {
        }

        /// <summary>
        /// defaultButton 1 makes the first button the default, 2 the second.
        /// </summary>
        public FormMsg(string title, string text, Form1.MessageBtn buttons, Form1.MessageIcon icon, int defaultButton)
        {
            InitializeComponent();
            Text = title;
            lbText.Text = text;

            // Any icon value other than Question or Error shows Information.
            if (icon == Form1.MessageIcon.MsgIcon_Question)
                picIcon.Image = SystemIcons.Question.ToBitmap();
            else if (icon == Form1.MessageIcon.MsgIcon_Error)
                picIcon.Image = SystemIcons.Error.ToBitmap();
            else
                picIcon.Image = SystemIcons.Information.ToBitmap();

            // With a single button, button2 is hidden and OK also serves as the cancel button, so
            // Escape returns DialogResult.OK.
            if (buttons == Form1.MessageBtn.MsgBtn_Ok)
            {
                SetButton(button1, "OK", DialogResult.OK);
                button2.Visible = false;
                CancelButton = button1;
            }
            else
            {
                // Any button set other than Ok and YesNo gets OK and Cancel.
                if (buttons == Form1.MessageBtn.MsgBtn_YesNo)
                {
                    SetButton(button1, "Yes", DialogResult.Yes);
                    SetButton(button2, "No", DialogResult.No);
                }
                else
                {
                    SetButton(button1, "OK", DialogResult.OK);
                    SetButton(button2, "Cancel", DialogResult.Cancel);
                }
                CancelButton = button2;
            }

            // A defaultButton of 2 is ignored for the single-button set, because button2 is hidden
            // there. Any value other than 2 selects button1.
            AcceptButton = (defaultButton == 2 && buttons != Form1.MessageBtn.MsgBtn_Ok) ? button2 : button1;
            // Keyboard focus starts on the default button when the dialog opens.
            ActiveControl = (Control)AcceptButton;
        }

        private static void SetButton(Button button, string text, DialogResult result)
        {
            button.Text = text;
            button.DialogResult = result;
        }
    }
}
