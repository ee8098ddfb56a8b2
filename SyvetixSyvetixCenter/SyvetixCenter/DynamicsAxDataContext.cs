/*
 * Maps the Dynamics AX database for LINQ to SQL: a DataContext on a connection string exposes the
 * dbo.COMPANYINFO table as COMPANYINFO objects with three string columns. Queries on COMPANYINFOs
 * run as SQL only when they are enumerated.
 */
namespace Syvetix.SyvetixCenter
{
    using System.Data.Linq;
    using System.Data.Linq.Mapping;
    
    
    /// <summary>The Dynamics AX 4 database, as far as the AX core reads it.</summary>
    [global::System.Data.Linq.Mapping.DatabaseAttribute(Name="DynamicsAx")]
    public partial class DynamicsAxDataContext : System.Data.Linq.DataContext
    {
        
        /// <summary>
        /// DataContext takes either a connection string or a database file path.
        /// </summary>
        public DynamicsAxDataContext(string connection) : 
                base(connection)
        {
        }
        
        public System.Data.Linq.Table<COMPANYINFO> COMPANYINFOs
        {
            get
            {
                return this.GetTable<COMPANYINFO>();
            }
        }
    }
    
    [global::System.Data.Linq.Mapping.TableAttribute(Name="dbo.COMPANYINFO")]
    public partial class COMPANYINFO
    {
        
        /// <summary>
        /// Storage names the private field that LINQ to SQL fills directly; DATAAREAID is the
        /// primary key and at most four characters.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_DATAAREAID", DbType="NVarChar(4) NOT NULL", CanBeNull=false, IsPrimaryKey=true)]
        public string DATAAREAID { get { return this._DATAAREAID; } set { this._DATAAREAID = value; } }
        private string _DATAAREAID;
        
        /// <summary>
        /// Nullable, at most 60 characters.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_NAME", DbType="NVarChar(60)")]
        public string NAME { get { return this._NAME; } set { this._NAME = value; } }
        private string _NAME;
        
        /// <summary>
        /// Nullable, at most 10 characters.
        /// </summary>
        [global::System.Data.Linq.Mapping.ColumnAttribute(Storage="_ZIPCODE", DbType="NVarChar(10)")]
        public string ZIPCODE { get { return this._ZIPCODE; } set { this._ZIPCODE = value; } }
        private string _ZIPCODE;
    }
}
