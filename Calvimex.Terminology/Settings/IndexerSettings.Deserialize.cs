namespace Calvimex.Terminology.Settings
{
    public partial class IndexerSettings
    {
        /// <summary>
        /// Reads back what Serialize wrote: the splitting settings.
        /// </summary>
        public void Deserialize(string data)
        {
            SplittingSettings.Deserialize(data);
        }
    }
}
