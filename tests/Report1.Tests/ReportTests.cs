using System;
using System.Data;
using System.Linq;
using Microsoft.Reporting.WinForms;
using Xunit;

namespace Report1.Tests
{
    /// <summary>
    /// Eight readings in use over three days from today, one in each meal period and two before
    /// breakfast, against the default targets 70 / 70-120 / 120-180 mg/dL.
    /// </summary>
    public class ReportTests
    {
        /// <summary>
        /// Readings are placed relative to today, so the weekday names and dates in the asserts
        /// follow the day the test runs.
        /// </summary>
        private static readonly DateTime Day0 = DateTime.Today;

        /// <summary>
        /// older: readings before the first day's 07:30, newest first.
        /// </summary>
        private static MainWindow WithReadings(params string[] older)
        {
            MainWindow w = new MainWindow();
            w.AddUser("Ann");
            // The eight readings run newest first, as the meter lists them; older readings are
            // appended after them to keep that order.
            MainWindow.Meter("meter 1 2 GL-1", new[] {
                Reading(2, 22, 0, 170), Reading(2, 20, 30, 110), Reading(1, 18, 0, 130), Reading(1, 15, 0, 150),
                Reading(1, 7, 45, 80), Reading(0, 12, 0, 60), Reading(0, 9, 0, 200), Reading(0, 7, 30, 100) }.Concat(older).ToArray());
            w.Download();
            return w;
        }

        private static string Reading(int day, int hour, int minute, int value)
        {
            // Invariant culture keeps the ':' as written, because in a custom format it stands for
            // the culture's time separator, which is a dot under the Finnish culture MainWindow
            // sets; the trailing 0 leaves the event empty.
            return Day0.AddDays(day).AddHours(hour).AddMinutes(minute).ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture) + " " + value + " 0";
        }

        private static DataTable Source(MainWindow w, string name)
        {
            return (DataTable)w.Get<ReportViewer>("reportViewer1").LocalReport.DataSources.Single(s => s.Name == name).Value;
        }

        private static object Value(DataTable table, string where, string column = "TypeValue")
        {
            // Single throws unless exactly one row matches the filter, so each lookup also asserts
            // that the row is unique.
            return table.Select(where).Single()[column];
        }

        [Fact]
        public void PieCountsReadingsBelowWithinAndAboveTarget()
        {
            using (MainWindow w = WithReadings())
            {
                w.Click("btnViewPie");
                DataTable total = Source(w, "dsProduct_dtTotal");
                Assert.Equal(2L, Value(total, "TypeName = 'Below'"));
                Assert.Equal(4L, Value(total, "TypeName = 'Within'"));
                Assert.Equal(2L, Value(total, "TypeName = 'Above'"));
                Assert.Equal(2L, Value(Source(w, "dsProduct_dtPreBf"), "TypeName = 'Within'"));
                // 130 before dinner is above the pre-meal target, 110 after dinner below the post-meal one.
                Assert.Equal(1L, Value(Source(w, "dsProduct_dtPreDinner"), "TypeName = 'Above'"));
                Assert.Equal(1L, Value(Source(w, "dsProduct_dtPostDinner"), "TypeName = 'Below'"));
                Assert.Contains("Pie", w.Get<ReportViewer>("reportViewer1").Text);
            }
        }

        [Fact]
        public void AverageGivesEachPeriodAndWeekday()
        {
            using (MainWindow w = WithReadings())
            {
                w.Click("btnViewAvg");
                DataTable avg = Source(w, "DataSetAvg_dtAverage");
                Assert.Equal(7, avg.Rows.Count);
                // Before breakfast there are 100 and 80, averaging 90; bedtime has only 170.
                Assert.Equal(90.0, Value(avg, "TypeName = 'PreBr'"));
                Assert.Equal(170.0, Value(avg, "TypeName = 'BedTi'"));
                DataTable week = Source(w, "DataSetAvg_dtAverageWeek");
                Assert.Equal(7, week.Rows.Count);
                // Today's readings 60, 200 and 100 average 120, tomorrow's 130, 150 and 80 also
                // average 120, and the third day's 170 and 110 give 140; a day without readings
                // gives 0.
                Assert.Equal(120.0, Value(week, "TypeName = '" + Day0.DayOfWeek + "'"));
                Assert.Equal(120.0, Value(week, "TypeName = '" + Day0.AddDays(1).DayOfWeek + "'"));
                Assert.Equal(140.0, Value(week, "TypeName = '" + Day0.AddDays(2).DayOfWeek + "'"));
                Assert.Equal(0.0, Value(week, "TypeName = '" + Day0.AddDays(3).DayOfWeek + "'"));
            }
        }

        [Fact]
        public void DailyLineAveragesEachDay()
        {
            using (MainWindow w = WithReadings())
            {
                w.Click("btnViewDayLine");
                DataTable line = Source(w, "dsDailyLine_dtDailyLine");
                // Daily averages run oldest day first.
                Assert.Equal(new[] { 120.0, 120.0, 140.0 }, line.Rows.Cast<DataRow>().Select(r => (double)r["TypeValue"]));
                Assert.Equal(Day0, (DateTime)line.Rows[0]["TypeDate"]);
            }
        }

        [Fact]
        public void HourlyAveragesEachHourOfTheDay()
        {
            using (MainWindow w = WithReadings())
            {
                w.Click("btnViewHourly");
                DataTable hourly = Source(w, "dsHourly_dtHourly");
                Assert.Equal(24, hourly.Rows.Count);
                // Hour 7 holds 07:30 and 07:45, that is 100 and 80, averaging 90; hour 8 has no
                // reading and gives 0.
                Assert.Equal(90.0, (double)hourly.Rows[7]["TypeValue"]);
                Assert.Equal(60.0, (double)hourly.Rows[12]["TypeValue"]);
                Assert.Equal(0.0, (double)hourly.Rows[8]["TypeValue"]);
                Assert.Equal(22, ((DateTime)hourly.Rows[22]["TypeTime"]).Hour);
            }
        }

        [Fact]
        public void TestFrequencyCountsEachPeriod()
        {
            using (MainWindow w = WithReadings())
            {
                w.Click("btnViewTestFreq");
                DataTable freq = Source(w, "dsTestFreq_dtTestFreq");
                Assert.Equal(2L, Value(freq, "TypeName = 'PreBr'"));
                Assert.Equal(1L, Value(freq, "TypeName = 'BedTi'"));
                Assert.Equal(7, freq.Rows.Count);
            }
        }

        [Fact]
        public void DistributionCountsEachFiftyBucket()
        {
            using (MainWindow w = WithReadings())
            {
                w.Click("btnViewDistribution");
                DataTable dist = Source(w, "dsDistribution_dtDistribution");
                Assert.Equal(12, dist.Rows.Count);
                // Buckets run 0-50, 51-100, 101-150 and so on: 60, 80 and 100 fall in the second,
                // 110, 130 and 150 in the third, and 170 and 200 in the fourth.
                Assert.Equal(new long[] { 0, 3, 3, 2, 0 }, dist.Rows.Cast<DataRow>().Take(5).Select(r => (long)r["TypeValue"]));
                Assert.Equal("0-50", dist.Rows[0]["TypeName"]);
                Assert.Equal("51-100", dist.Rows[1]["TypeName"]);
            }
        }

        [Fact]
        public void SummaryGivesStatisticsAndDailyGrids()
        {
            // A second reading before breakfast on the first day.
            using (MainWindow w = WithReadings(Reading(0, 7, 5, 90)))
            {
                w.Click("btnViewSummary");
                DataTable sumAvg = Source(w, "DataSetAvg_dtAverage");
                // Adding 90 at 07:05 keeps the pre-breakfast average at 90, now from 100, 90 and
                // 80.
                Assert.Equal(90.0, Value(sumAvg, "TypeName = 'PreBr'"));
                Assert.Equal(3, Source(w, "dsDailyLine_dtDailyLine").Rows.Count);

                DataTable stats = w.Get<System.Windows.Forms.DataGridView>("dgSummaryAvg").DataSource as DataTable;
                Assert.Equal(3.0, Value(stats, "TypeStat = 'Readings'", "TypePrebr"));
                Assert.Equal(100.0, Value(stats, "TypeStat = 'Maximum'", "TypePrebr"));
                Assert.Equal(80.0, Value(stats, "TypeStat = 'Minimum'", "TypePrebr"));
                Assert.Equal(90.0, Value(stats, "TypeStat = 'Average'", "TypePrebr"));
                // The sample standard deviation of 100, 90 and 80 is 10.
                Assert.Equal(10.0, Value(stats, "TypeStat = 'Standard Dev'", "TypePrebr"));
                // Bedtime has a single reading, which gives a standard deviation of 0.
                Assert.Equal(0.0, Value(stats, "TypeStat = 'Standard Dev'", "TypeBedti"));

                DataTable raw = w.Get<System.Windows.Forms.DataGridView>("dgSummaryRaw").DataSource as DataTable;
                // The raw grid has 14 rows, matching the 14 days in the label; today's
                // pre-breakfast cell averages 100 and 90 to 95, and tomorrow's is the single 80.
                Assert.Equal(14, raw.Rows.Count);
                Assert.Equal(80.0, Value(raw, "TypeDate = '" + Day0.AddDays(1).ToShortDateString() + "'", "TypePrebr"));
                Assert.Equal(95.0, Value(raw, "TypeDate = '" + Day0.ToShortDateString() + "'", "TypePrebr"));
                Assert.Equal("14Days Average Summary", w.Get<System.Windows.Forms.Label>("label3").Text);
            }
        }
    }
}
