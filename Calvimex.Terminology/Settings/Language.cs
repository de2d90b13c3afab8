/*
 * Pairs a language name with an optional region and joins them into a culture tag, so Name "de"
 * and Region "AT" give "de-AT". That tag is used both for a CultureInfo lookup and for ToString.
 */
using System;
using System.Globalization;

namespace Calvimex.Terminology.Settings
{
    public class Language
    {
        #region Private Fields
        /// <summary>
        /// Both parts start empty rather than null, but the setters accept null.
        /// </summary>
        private string _language = string.Empty;
        private string _region = string.Empty;
        #endregion

        #region Public Constructors



        public Language()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The language 
        /// </summary>
        public string Name
        {
            get { return _language; }
            set { _language = value; }
        }

        /// <summary>
        /// The region extension allowing to define the language more precisely
        /// </summary>
        public string Region
        {
            get { return _region; }
            set { _region = value; }
        }


        /// <summary>
        /// Constructs a CultureInfo object using the language and region name
        /// </summary>
        public CultureInfo CultureInfo
        {
            get
            {
                string name = Name;
                
                // A null or empty region leaves only the name, so Name "en" with no region yields
                // the tag "en".
                if (Region != null && Region.Length > 0)
                {
                    name += "-" + Region;
                }

                // GetCultureInfo throws for unknown or null names, and the catch turns any such
                // failure into null. Callers must therefore check the result.
                try
                {
                    return CultureInfo.GetCultureInfo(name);
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    return null;
                }
            }
        }
        #endregion

        #region Public Methods Overrides
        public override string ToString()
        {
            string name= Name;
            // Uses the same tag rule as CultureInfo, but returns the text even when no culture of
            // that name exists.
            if(!string.IsNullOrEmpty(Region))
            {
                name += "-";
                name += Region;
            }
            return name;
        }

        #endregion
    }
}
