namespace TORLAFEN.Chart.Details
{
    public class Area
    {
        public readonly ChartControl Chart;
        public readonly AreaProfile AreaProfile;

        public Area(ChartControl Chart, AreaProfile AreaProfile)
        {
            this.Chart = Chart;
            this.AreaProfile = AreaProfile;
        }
    }
}
