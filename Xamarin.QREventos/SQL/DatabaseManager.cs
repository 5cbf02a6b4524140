/*
 * Gives a subclass one SQLite connection and thin helpers over it. The constructor opens a file in
 * the personal folder under the subclass's name, then has the subclass create its tables, and
 * every later call shares that connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SQLite;

namespace Xamarin.QREventos.SQL
{
    public abstract class DatabaseManager
    {
        private readonly SQLiteConnection connection;

        protected DatabaseManager()
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            connection = new SQLiteConnection(Path.Combine(folder, GetDatabaseName()));
            // Both abstract calls run inside this constructor, before the subclass's constructor
            // body, so they must not use anything that body sets.
            CreateDB();
        }

        public abstract string GetDatabaseName();

        public abstract void CreateDB();

        public SQLiteConnection GetConnection()
        {
            return connection;
        }

        /// <summary>
        /// Inserts the item, or replaces the row that has its id.
        /// </summary>
        public virtual void Save(object item)
        {
            connection.InsertOrReplace(item);
        }

        public void Update(object item)
        {
            connection.Update(item);
        }

        public void RemoveAll<T>()
        {
            connection.DeleteAll<T>();
        }

        public List<T> FindBy<T>(string sql) where T : new()
        {
            return connection.Query<T>(sql);
        }

        public T FindEntityBy<T>(string sql) where T : new()
        {
            return FindBy<T>(sql).FirstOrDefault();
        }
    }
}
