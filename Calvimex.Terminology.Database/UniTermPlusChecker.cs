using Calvimex.Terminology.Settings;

namespace Calvimex.Terminology.Database
{
	public class UniTermPlusChecker : CheckerBase
	{

        public UniTermPlusChecker()
        {
            Settings = new CheckerSegmentSettings();
        }

        /// <summary>
        /// Peforms initial actions to prepare the data for read.
        /// </summary>
        public override void ReadData(IDataSourceSettings setting)
        {
            base.ReadData(setting);
        }

        /// <summary>
        /// Checks if the from the indexer supplied text is a in an database storaed word
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns>True if the the word is found as is</returns>
        /// <remarks>
        /// This function assumes that the input was segmented before.
        /// </remarks>
        public override bool CheckRead(object sender, IndexerEventArgs e)
        {
            // Words shorter than the minimum length are cancelled and never reach the database, so
            // Results stays untouched for them.
            if (e.Word.Text.Length < Settings.MinWordLength)
            {
                e.CancelEvent = true;
                return false;
            }
            // Results are filled from Data after the lookup, so they hold whatever the last Read
            // left, including an empty set when nothing was found.
            bool found = CheckRead(e.Word);
            foreach (var v in Data)
            {
                e.Results.Add(v.Value);
            }
            return found;
        }

        public override bool CheckRead(Calvimex.Terminology.DataTypes.IWord word)
        {
            // Sources other than UniTermPlusDataSource fall back to the base lookup; this source
            // is first asked for the word, and the base lookup then finds it in the answer.
            if (!(CurrentDataSource is UniTermPlusDataSource))
                return base.CheckRead(word);

            var  dataSource = (UniTermPlusDataSource)CurrentDataSource;

            dataSource.Read(word);
            return base.CheckRead(word);

        }



	}
}
