using System;
using Calvimex.FrameWork.Licensing;
using Calvimex.Terminology.Client;
using Calvimex.Terminology.DataTypes;
using Calvimex.Terminology.Settings;

namespace Calvimex.Terminology
{
    /// <summary>
    /// Host-facing entry point tying together licensing, checker, indexer and their settings.
    /// </summary>
    public interface IApplication
    {
        /// <summary>
        /// Product name 
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// License validator component
        /// </summary>
        ILicenseValidator LicenseValidator { get; }
        /// <summary>
        /// Checker  component
        /// </summary>
        IChecker Checker { get; }
        /// <summary>
        /// Indexer component
        /// </summary>
        IIndexer Indexer { get; }
        /// <summary>
        /// Indexer settings
        /// </summary>
        IIndexerSettings IndexerSettings { get; }
        /// <summary>
        /// Checker settings
        /// </summary>
        ICheckerSettings CheckerSettings { get; }
        /// <summary>
        /// Cient settings
        /// </summary>
        IClientSettings ClientSettings { get; }
        /// <summary>
        /// MHWND
        /// </summary>
        int HWND { set; } 
        /// <summary>
        /// Product type
        /// </summary>
        ProductType Product { get; }
        
        /// <summary>
        /// Takes the client extensions that the other members work with.
        /// </summary>
        void Init(IClientExtensions client);
        void ChangeConfiguration();
        /// <summary>
        /// Indicate builds an index from the data, and Check checks it; the overloads with settings
        /// take an explicit data source.
        /// </summary>
        IIndex Indicate(object data);
        IIndex Indicate(object data, IDataSourceSettings setting);
        IIndex Check(object data);
        IIndex Check(object data, IDataSourceSettings setting);
        bool TermMining(object data);
        bool WriteTermData(IDataSourceSettings setting);
        /// <summary>
        /// Called per typed character with the client window handle.
        /// </summary>
        void CheckInput(char c, IntPtr clientWindow);
        /// <summary>
        /// Write-only, like HWND; the value cannot be read back through this interface.
        /// </summary>
        string Language { set; }
        void ShowHelp();
    }

    /// <summary>
    /// Selects the product variant reported by Product.
    /// </summary>
    public enum ProductType
    { 
        CalvimexTermCheckLight,
        CalvimexTermCheckPlus
    }

}
