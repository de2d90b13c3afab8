using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Calvimex.FrameWork;
using Calvimex.Terminology.Settings;


namespace Calvimex.Terminology
{
    /// <summary>
    /// Builds data sources through the ObjectBuilder container and creates settings that share this
    /// factory's connection string.
    /// </summary>
    public abstract class DataSourceFactoryBase : IDataSourceFactory
    {

        private string _connectionString = String.Empty;
        private string _containerKey = String.Empty;
        private string _typeKey = String.Empty;

        protected DataSourceFactoryBase()
        {
        }

        public string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }

        public string ContainerKey
        {
            get { return _containerKey; }
            set { _containerKey = value; }
        }

        public string TypeKey
        {
            get { return _typeKey; }
            set { _typeKey = value; }
        }

        /// <summary>
        /// Resolves the data source and assigns the settings to it
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        public virtual IDataSource Resolve(IDataSourceSettings settings)
        {
            // ContainerKey and TypeKey choose the registration. Both default to empty strings
            // until set.
            IDataSource dataSource = ObjectBuilder.Resolve<IDataSource>(ContainerKey, TypeKey, "");

            // The given settings replace whatever the resolved source held.
            dataSource.Settings = settings;
            return dataSource;
        }

        public abstract IEnumerable<IDataSourceSettings> GetAvailableDatabases();

        /// <summary>
        /// Creates data source settings using the connection string
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public virtual IDataSourceSettings CreateNewDataSourceSettings(string name)
        {
            // Each call copies the current connection string, so changing ConnectionString later
            // does not alter settings already made.
            return new DataSourceSettings() { ConnectionString = this._connectionString, Name = name };
        }

        /// <summary>
        /// Creates data source settings using the connection string
        /// </summary>
        /// <param name="name"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public virtual IDataSourceSettings CreateNewDataSourceSettings(string name, string language)
        {
            return new DataSourceSettings() { ConnectionString = this._connectionString, Name = name, Language = new Language() { Name = language } };
        }

        /// <summary>
        /// Creates data source settings using the connection string
        /// </summary>
        /// <param name="name"></param>
        /// <param name="language"></param>
        /// <param name="region"></param>
        /// <returns></returns>
        public virtual IDataSourceSettings CreateNewDataSourceSettings(string name, string language, string region)
        {
            return new DataSourceSettings() { ConnectionString = this._connectionString, Name = name, Language = new Language() { Name = language, Region = region } };
        }

        /// <summary>
        /// Method to check the preset database, overwrite if using settings from file
        /// </summary>
        protected virtual bool CheckDatabaseConnection()
        {
            // A null or empty connection string throws before the directory check.
            if (string.IsNullOrEmpty(ConnectionString))
            {
                throw new Exception("Connection string is not set! Please check configuration file");
            }
            // The connection string is treated as a directory path. Any missing directory throws
            // instead of returning false, so this method returns true or throws.
            if (Directory.Exists(ConnectionString) == false)
            {
                throw new Exception("Configured database directory '" + ConnectionString + "' doesn't exist! Please check configuration file");
            }
            return true;
        }
    }
}
