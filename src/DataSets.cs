using System.Data;

namespace Report1
{
    /// <summary>
    /// The report data sets. Each only names its tables; DataTable.Load makes the columns from
    /// the query that fills it.
    /// </summary>
    public class ReportDataSet : DataSet
    {
        protected ReportDataSet(params string[] tables)
        {
            DataSetName = GetType().Name;
            foreach (string table in tables)
                Tables.Add(table);
        }
    }

    public class dsProduct : ReportDataSet
    {
        public dsProduct() : base("dtPreBf", "dtPostBf", "dtPreLunch", "dtPostLunch", "dtPreDinner", "dtPostDinner", "dtBedTime", "dtTotal") { }
    }

    public class DataSetAvg : ReportDataSet
    {
        public DataSetAvg() : base("dtAverage", "dtAverageWeek") { }
    }

    public class dsDailyLine : ReportDataSet
    {
        public dsDailyLine() : base("dtDailyLine") { }
    }

    public class dsHourly : ReportDataSet
    {
        public dsHourly() : base("dtHourly") { }
    }

    public class dsTestFreq : ReportDataSet
    {
        public dsTestFreq() : base("dtTestFreq") { }
    }

    public class dsDistribution : ReportDataSet
    {
        public dsDistribution() : base("dtDistribution") { }
    }

    public class dsUserInfo : ReportDataSet
    {
        public dsUserInfo() : base("dtCurReportInfo") { }
    }

    public class dsGrid : ReportDataSet
    {
        public dsGrid() : base("dtRawDate") { }
    }

    public class dsSummary : ReportDataSet
    {
        public dsSummary() : base("dtSumStatistics", "dtSumRaw") { }
    }
}

namespace RawDataTableAdapters
{
    // Named by a using of Form1.TestData.cs; the program fills its data sets without table adapters.
}
