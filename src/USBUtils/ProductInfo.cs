namespace USBUtils
{
    /// <summary>
    /// A meter model: its name and the index of its photo in the main window's image lists.
    /// </summary>
    public class ProductInfo
    {
        public string ProductName;
        public int ProductPhotoIndex;

        public ProductInfo(string name, int photoIndex)
        {
            ProductName = name;
            ProductPhotoIndex = photoIndex;
        }
    }
}
