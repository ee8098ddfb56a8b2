using System;
using System.Windows.Forms;
using System.Data;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using IIntegration;
using Syvetix;
using XMLIntegration.Form94xServiceSpace;

namespace Syvetix
{
    public class XmlSourceIntegration : IIntegration.IIntegration
    {
        private string path;
        private MagDataSet mds;
        private Hashtable tables = new Hashtable();
        private Hashtable primarykeys = new Hashtable();
        private Hashtable currentrows = new Hashtable();
        private Hashtable nonkeyattributes = new Hashtable();
        private int missingpk = 0;
        private Dictionary<String, decimal> dRates = new Dictionary<String, decimal>();
        private Dictionary<String, String> creditReductionMappedNodeNames = new Dictionary<string, string>();

        public XmlSourceIntegration()
        {
            
        }

        #region IIntegration.IIntegration Members

        public string PackNum
        {
            get { return "-69"; }
        }

        public ArrayList GetArgDescriptions()
        {
            ArrayList x = new ArrayList();
            x.Add(new ArgDescription("Xml Source File Path", string.Empty.GetType(), "The full path to an Xml Source File."));
            return x;
        }

        public string name {
            get {
                return "Existing Xml Source File";
            }
        }

        /// <summary>
        /// args[0] must be the path to the source file; a shorter array throws here.
        /// </summary>
        public void Init(string[] args)
        {
			MagDataSet.MakeLog("xmlfile");
            path = args[0];
        }

		/// <summary>
		/// Read the XML file at the configured path
		/// </summary>
		/// <param name="curbar">Progress bar to update for user.</param>
		/// <param name="totbar">Progress bar to update for user.</param>
		/// <param name="curlab">Label to update for user.</param>
		/// <returns>Data in XML file as a MagDataSet</returns>
        public MagDataSet Extract(ProgressBar curbar, ProgressBar totbar, Label curlab)
        {
            if (!System.IO.File.Exists(this.path))
            {
				MagDataSet.WriteIfLogging("The path passed in ('" + path + "') is not a valid file, the integration failed.");
				// mds is only set by the stream overload, so on a missing file this returns null
				// on the first call, or the data set from an earlier call.
				return mds;
            }
            using (System.IO.FileStream fs = new System.IO.FileStream(this.path, System.IO.FileMode.Open))
            {                
                return this.Extract(fs, curbar, totbar, curlab);
            } // the using statement will automatically close and dispose of the stream for us
        }

        /// <summary>
        /// Process XML source data and extract data into a useful MagDataSet
        /// </summary>
        /// <param name="stream">Stream holding the XML source data.</param>
        /// <param name="curbar">Progress bar to update for user.</param>
        /// <param name="totbar">Progress bar to update for user.</param>
        /// <param name="curlab">Label to update for user.</param>
        /// <returns>Data in XML file as a MagDataSet</returns>
        public MagDataSet Extract(System.IO.Stream stream, ProgressBar curbar, ProgressBar totbar, Label curlab)
        {
            this.mds = new MagDataSet();
            XmlTextReader xr = new XmlTextReader(stream);
            // With no resolver, external DTDs and entities named in the source file are never
            // fetched while reading.
            xr.XmlResolver = null;
            // The starting table is an empty, unnamed placeholder with no columns or primary key;
            // it sits at the bottom of tablestack, and the first top-level table element pushes
            // it.
            DataTableEx curtable = new DataTableEx();
            Stack tablestack = new Stack();

            // Extract sets these two keys by index, so a second call on the same instance
            // simply overwrites them.
            creditReductionMappedNodeNames["ReductionWagesAmount"] = "FutaTaxableWages";
            creditReductionMappedNodeNames["ReductionAmount"] = "CreditReduction";

            // The progress bars take the stream length as their maximum, so the stream must be
            // seekable and shorter than int.MaxValue bytes; the read loop sets totbar.Value from
            // stream.Position, which never exceeds this maximum.
            totbar.Maximum = (int)stream.Length;
            curbar.Value = 0;
            curbar.Maximum = totbar.Maximum;
            curlab.Text = "Reading Xml File";
            Application.DoEvents();

            #region Setup Hash Tables
            this.InitializeTablesHash();
            this.InitializeNonKeyAttributesHash();
            #endregion

            try
            {

                while (xr.Read())
                {
                    totbar.Value = (int)stream.Position;

                    if (xr.Name == "CreatorName" && xr.NodeType == XmlNodeType.Element && xr["Value"].ToString() == "SyveTix Software")
                    {
                        this.mds.combined = true;
                    }
                    if (xr.Name.StartsWith("Vendor"))
                    {
                        xr.Name.ToString();
                    }
                    if (xr.Name.StartsWith("Form1099"))
                    {
                        xr.Name.ToString();
                    }
                    #region particular node

                    // Only columns of the table in focus are filled, so a child element's name
                    // matches only while its enclosing table element is open. The value always
                    // comes from the element's Value attribute, not from its text.
                    if (curtable.Columns.Contains(xr.Name) && (xr.NodeType == XmlNodeType.Element || xr.NodeType == XmlNodeType.Attribute))
                    {
                       #region add column to table

                        try
                        {
                            DataRow curcurrow = (DataRow)this.currentrows[curtable.TableName];
                            curcurrow[xr.Name] = xr["Value"]; //the curtable has a column called 'Name'
                        }
                        catch (Exception ex)
                        {
                            MagDataSet.WriteIfLogging("Error attempting to put data in field: " + ex.Message);
                        }
                       #endregion
                    }


                    else if (curtable.TableName == "Company940StateCreditReductions" && creditReductionMappedNodeNames.ContainsKey(xr.Name))
                    {
                       #region add column to table
                        try
                        {
                            DataRow curDr = (DataRow)this.currentrows[curtable.TableName];
                            curDr[creditReductionMappedNodeNames[xr.Name]] = xr["Value"];
                        }
                        catch (Exception ex)
                        {
                            MagDataSet.WriteIfLogging("Error attempting to put data in field: " + ex.Message);
                        }
                       #endregion
                    }

                    else if (xr.Name == "Box12" && xr.NodeType == XmlNodeType.Element && !xr.IsEmptyElement)
                    {
                        #region CustomParse
                        while (xr.Read())
                        {
                            if (xr.Name == "Box12" && xr.NodeType == XmlNodeType.EndElement)
                            {
                                break;
                            }
                            if (xr.Name == "Amount" && xr.NodeType == XmlNodeType.Element)
                            {
                                try
                                {
                                    DataRow curcurrow = (DataRow)this.currentrows[curtable.TableName];
                                    curcurrow["Box12" + xr["Code"].ToString().Trim()] = xr["Value"];
                                }
                                catch (Exception ex)
                                {
                                    MagDataSet.WriteIfLogging("Error getting Box 12 Value: " + ex.Message);
                                }
                            }
                        }
                        #endregion
                    }
                    else if (xr.Name == "Box1099" && xr.NodeType == XmlNodeType.Element && xr.IsEmptyElement)
                    {
                        #region CustomParse
                        // some sources combine a bunch of BoxXXX data in the Box1099 element, each with a Number and a Value attribute.
                        try
                        {
                            DataRow curcurrow = (DataRow)this.currentrows[curtable.TableName];
                            curcurrow["Box" + xr["Number"].ToString().Trim().ToUpper()] = xr["Value"];
                        }
                        catch (Exception ex)
                        {
                            MagDataSet.WriteIfLogging("Error getting Box1099 Value: " + ex.Message);
                        }
                        #endregion
                    }
                    else if (xr.Name == "ScheduleB" && xr.NodeType == XmlNodeType.Element)
                    {
                        #region ScheduleB
                        string month = xr.GetAttribute("Month");
                        if (!xr.IsEmptyElement)
                        {
                            while (xr.Read())
                            {
                                if (xr.Name == "ScheduleB" && xr.NodeType == XmlNodeType.EndElement)
                                {
                                    break;
                                }
                                if (xr.Name == "DailyTaxLiability" && xr.NodeType == XmlNodeType.Element)
                                {
                                    try
                                    {
                                        DataRow sbr = this.mds.Company941ScheduleB.NewRow();
                                        sbr["CompanyID"] = ((DataRow)this.currentrows[curtable.TableName])["CompanyID"];
                                        sbr["Month"] = month;
                                        sbr["Day"] = xr.GetAttribute("Day");
                                        sbr["DailyTaxLiability"] = xr.GetAttribute("Value");
                                        this.mds.Company941ScheduleB.AddRow(sbr);
                                    }
                                    catch (Exception ex)
                                    {
                                        MagDataSet.WriteIfLogging("Error getting DailyTaxLiability Value: " + ex.Message);
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                    else if (this.tables.Contains(xr.Name) && xr.NodeType == XmlNodeType.Element)
                    {
                        #region ParseEncompassingElement
                        // we found an element for one of the known tables

                        if (xr.Name.StartsWith("Vendor"))
                        {
                            xr.Name.ToString();
                        }
                        if (xr.Name.StartsWith("Form1099"))
                        {
                            xr.Name.ToString();
                        }

                        // An empty element opens no table, except EParameter; EParameter rows are
                        // always empty elements, so for them the table is pushed here and popped
                        // again right after the row is added.
                        if (!(xr.IsEmptyElement && xr.Name != "EParameter"))
                        {

                            // The parent's keys must be captured before the focus moves to the
                            // child table; a child key column with the same name is copied from
                            // the parent's current row.
                            DataColumn[] parentprimarykeys = curtable.PrimaryKey;
                            tablestack.Push(curtable);

                            // first, let's change our focus so we can work with the table we just found
                            curtable = (DataTableEx)this.mds.Tables[this.tables[xr.Name].ToString()];
                            curtable.dohash = true;

                            DataRow newrow = curtable.NewRow();
                            DataColumn[] keys = curtable.PrimaryKey;
                            // now, let's check the primary keys and see if any of these values should come from the parent
                            foreach (DataColumn key in keys)
                            {
                                if (key.ColumnName == "ParameterName")
                                {
                                    key.ColumnName.ToString();
                                }
                                foreach (DataColumn parentPK in parentprimarykeys)
                                {
                                    // If this column name is the same as the current primary key, then we can assume
                                    // that the value comes from the parent.
                                    // for instance, if this table has a primary key of CompanyID, we are sure to find a CompanyID value
                                    // in the parent record.
                                    if (parentPK.ColumnName == key.ColumnName)
                                    {
                                        try
                                        {
                                            DataRow curcurrow = (DataRow)this.currentrows[parentPK.Table.TableName];
                                            // copy data to our datatableex for available keys
                                            newrow[key.ColumnName] = curcurrow[parentPK.ColumnName];
                                            // The first parent key column that copies without an
                                            // error supplies the value; the break only leaves the
                                            // inner loop.
                                            break;
                                        }
                                        catch (Exception ex)
                                        {
                                            // normal exception.  we don't care
                                            // in the case that ParameterName is a key and so is FName, when the currentrows[Employee] doesn't exist,
                                            // it will error which is normal.  We are just panning for gold here, we don't care about the normal errors.
                                            ex.ToString();
                                        }
                                    }
                                }

                                #region annoying

                                // now, see if we are missing any keys.
                                // This can happen if this is a new table that doesn't come with any primary keys that match the parent
                                // The XML should say <element pkname="EmployeeFederalTaxInfo" />  and the XML reader will just have a pkname attribute
                                if (newrow[key.ColumnName] == DBNull.Value)
                                {
                                    // We are missing part of the key.  If the child table requires a value for that particular
                                    // PK column, pull it straight from the XML.  If the child just has the element, set it to
                                    // blank in the hopes that it will just autogenerate some auto-key values.
                                    string atval = string.Empty;

                                    try
                                    {
                                        atval = xr.GetAttribute(key.ColumnName);
                                        if (atval == null)
                                        {
                                            atval = "";
                                        }

                                        // For EParameter the key ParameterName comes from the Name
                                        // attribute, and ParameterValue comes from Value.
                                        if (key.ColumnName == "ParameterName")
                                        {
                                            atval = xr.GetAttribute("Name");
                                            newrow["ParameterValue"] = xr.GetAttribute("Value");
                                        }

                                        newrow[key.ColumnName] = atval;

                                    }
                                    catch
                                    {
                                        // missingpk is only raised when reading or storing the
                                        // attribute throws; an attribute that is simply absent
                                        // becomes an empty string without being counted.
                                        newrow[key.ColumnName] = ""; // has no attribute with that name (autogenerated PK)
                                        missingpk++;
                                    }
                                }
                                #endregion

                            }

                            // now let's add the non key attributes
                            // if this element has element specified in the hashtable that is full of ArrayLists
                            // then we know it has nonkey attributes so we should process them.
                            if (nonkeyattributes.Contains(curtable.TableName))
                            {
                                ArrayList nonkeyattribs = (ArrayList)this.nonkeyattributes[curtable.TableName];
                                foreach (string attributename in nonkeyattribs)
                                {
                                    try
                                    {
                                        newrow[attributename] = xr[attributename];
                                    }
                                    catch (Exception)
                                    {
                                        // doesn't contain the attributen, so we don't set a value for it.
                                    }
                                }
                            }

                            try
                            {
                                // When the key already exists, a key column is chosen whose first
                                // half of its name (integer division, for example "CompanyID"
                                // gives "Comp") appears in the table name, and "+" is appended to
                                // it until the key is unique: "A", then "A+", then "A++". The last
                                // such column in key order wins.
                                if (curtable.GetUpdateRows(newrow).Length > 0)
                                {
                                    string ac = null, ksnames = null;
                                    foreach (DataColumn iddcol in newrow.Table.PrimaryKey)
                                    {
                                        string idf = iddcol.ColumnName;
                                        ksnames += idf + ",";
                                        if (newrow.Table.TableName.ToLower().IndexOf(idf.Substring(0, idf.Length / 2).ToLower()) != -1)
                                        {
                                            ac = idf;
                                        }
                                    }
                                    if (ac == null)
                                    {
                                        MagDataSet.WriteIfLogging("Error adding row to table " + curtable.TableName + " because a row with the same primary keys was already present.  Primary keys were: " + ksnames);
                                        // This continue skips the rest of the branch. The table
                                        // stays pushed and in focus until its end tag pops it.
                                        continue;
                                    }
                                    do
                                    {
                                        newrow[ac] = newrow[ac] + "+";
                                    } while (curtable.GetUpdateRows(newrow).Length > 0);
                                    MagDataSet.WriteIfLogging("A duplicate row was found for table " + curtable.TableName + ", so its " + ac + " was autogenerated to become " + newrow[ac] + " in a successful attempt to make it unique.");
                                }
                                curtable.AddRow(newrow);
                                // currentrows holds only the latest row per table name, and this
                                // is what child tables and plain columns write into.
                                if (this.currentrows.Contains(curtable.TableName))
                                {
                                    currentrows[curtable.TableName] = newrow;
                                }
                                else
                                {
                                    currentrows.Add(curtable.TableName, newrow);
                                }
                            }
                            catch (Exception ex)
                            {
                                MagDataSet.WriteIfLogging("Error Adding Row to table '" + curtable.TableName + "' : " + ex.Message);
                            }

                            if (xr.IsEmptyElement && xr.Name == "EParameter")
                            {
                                curtable = (DataTableEx)tablestack.Pop();
                            }
                        }
                        #endregion
                    }
                    else if (curtable.TableName == "Company940Info" && xr.Name == "SutaState" && xr.NodeType == XmlNodeType.Element)
                    {
                        #region ParseEncompassingElement
                        // we found an element for one of the known tables

                        if (this.dRates.Count == 0)
                        {
                            XMLIntegration.Form94xServiceSpace.Form94xWebService service = new XMLIntegration.Form94xServiceSpace.Form94xWebService();
                            string key = "YOUR_SERVICE_KEY";
                            XMLIntegration.Form94xServiceSpace.StateReductionRate[] rates = service.GetReductionRates(key, new System.DateTime(DateTime.Now.Year - 1, 12, 31));
                            foreach (XMLIntegration.Form94xServiceSpace.StateReductionRate rate in rates)
                            {
                                // Dictionary.Add throws if the service returns the same state
                                // twice, which also ends the import.
                                this.dRates.Add(rate.State, rate.ReductionRate);
                            }
                        }

                        string targetTableName = "Company940StateCreditReductions";
                        DataColumn[] parentprimarykeys = curtable.PrimaryKey;
                        tablestack.Push(curtable);

                        // first, let's change our focus so we can work with the table we just found
                        curtable = (DataTableEx)this.mds.Tables[targetTableName];
                        curtable.dohash = true;

                        DataRow newrow = curtable.NewRow();
                        DataColumn[] keys = curtable.PrimaryKey;
                        // now, let's check the primary keys and see if any of these values should come from the parent
                        foreach (DataColumn key in keys)
                        {
                            if (key.ColumnName == "ParameterName")
                            {
                                key.ColumnName.ToString();
                            }
                            foreach (DataColumn parentPK in parentprimarykeys)
                            {
                                // If this column name is the same as the current primary key, then we can assume
                                // that the value comes from the parent.
                                // for instance, if this table has a primary key of CompanyID, we are sure to find a CompanyID value
                                // in the parent record.
                                if (parentPK.ColumnName == key.ColumnName)
                                {
                                    try
                                    {
                                        DataRow curcurrow = (DataRow)this.currentrows[parentPK.Table.TableName];
                                        // copy data to our datatableex for available keys
                                        newrow[key.ColumnName] = curcurrow[parentPK.ColumnName];
                                        break;
                                    }
                                    catch (Exception ex)
                                    {
                                        // normal exception.  we don't care
                                        // in the case that ParameterName is a key and so is FName, when the currentrows[Employee] doesn't exist,
                                        // it will error which is normal.  We are just panning for gold here, we don't care about the normal errors.
                                        ex.ToString();
                                    }
                                }
                            }

                            #region annoying

                            // now, see if we are missing any keys.
                            // This can happen if this is a new table that doesn't come with any primary keys that match the parent
                            // The XML should say <element pkname="EmployeeFederalTaxInfo" />  and the XML reader will just have a pkname attribute
                            if (newrow[key.ColumnName] == DBNull.Value)
                            {
                                // We are missing part of the key.  If the child table requires a value for that particular
                                // PK column, pull it straight from the XML.  If the child just has the element, set it to
                                // blank in the hopes that it will just autogenerate some auto-key values.
                                string atval = string.Empty;

                                try
                                {
                                    atval = xr.GetAttribute(key.ColumnName);
                                    if (atval == null)
                                    {
                                        atval = "";
                                    }

                                    if (key.ColumnName == "ParameterName")
                                    {
                                        atval = xr.GetAttribute("Name");
                                        newrow["ParameterValue"] = xr.GetAttribute("Value");
                                    }

                                    if (key.ColumnName == "State")
                                    {
                                        decimal x = 0;
                                        newrow["ReductionRate"] = this.dRates.ContainsKey(atval) == true ? this.dRates[atval] : x;
                                    }

                                    newrow[key.ColumnName] = atval;
                                }
                                catch
                                {
                                    newrow[key.ColumnName] = ""; // has no attribute with that name (autogenerated PK)
                                    missingpk++;
                                }
                            }
                            #endregion

                        }

                        // An empty SutaState element carries no child amounts, so both amounts are
                        // set to zero here. A non-empty one gets them from the mapped child
                        // elements.
                        if (xr.IsEmptyElement && xr.Name != "EParameter")
                        {
                            newrow["FutaTaxableWages"] = 0;
                            newrow["CreditReduction"] = 0;
                        }

                        // now let's add the non key attributes
                        // if this element has element specified in the hashtable that is full of ArrayLists
                        // then we know it has nonkey attributes so we should process them.
                        if (nonkeyattributes.Contains(curtable.TableName))
                        {
                            ArrayList nonkeyattribs = (ArrayList)this.nonkeyattributes[curtable.TableName];
                            foreach (string attributename in nonkeyattribs)
                            {
                                try
                                {
                                    newrow[attributename] = xr[attributename];
                                }
                                catch (Exception)
                                {
                                    // doesn't contain the attributen, so we don't set a value for it.
                                }
                            }
                        }

                        try
                        {
                            if (curtable.GetUpdateRows(newrow).Length > 0)
                            {
                                string ac = null, ksnames = null;
                                foreach (DataColumn iddcol in newrow.Table.PrimaryKey)
                                {
                                    string idf = iddcol.ColumnName;
                                    ksnames += idf + ",";
                                    if (newrow.Table.TableName.ToLower().IndexOf(idf.Substring(0, idf.Length / 2).ToLower()) != -1)
                                    {
                                        ac = idf;
                                    }
                                }
                                if (ac == null)
                                {
                                    MagDataSet.WriteIfLogging("Error adding row to table " + curtable.TableName + " because a row with the same primary keys was already present.  Primary keys were: " + ksnames);
                                    continue;
                                }
                                do
                                {
                                    newrow[ac] = newrow[ac] + "+";
                                } while (curtable.GetUpdateRows(newrow).Length > 0);
                                MagDataSet.WriteIfLogging("A duplicate row was found for table " + curtable.TableName + ", so its " + ac + " was autogenerated to become " + newrow[ac] + " in a successful attempt to make it unique.");
                            }
                            curtable.AddRow(newrow);
                            if (this.currentrows.Contains(curtable.TableName))
                            {
                                currentrows[curtable.TableName] = newrow;
                            }
                            else
                            {
                                currentrows.Add(curtable.TableName, newrow);
                            }
                        }
                        catch (Exception ex)
                        {
                            MagDataSet.WriteIfLogging("Error Adding Row to table '" + curtable.TableName + "' : " + ex.Message);
                        }

                        if (xr.IsEmptyElement && xr.Name == "EParameter")
                        {
                            curtable = (DataTableEx)tablestack.Pop();
                        }

                        // An empty SutaState has no end tag, so the table pushed above is popped
                        // here at once; a non-empty one is popped by its end tag below.
                        if (curtable.TableName == "Company940StateCreditReductions" && xr.Name == "SutaState" && xr.IsEmptyElement)
                        {
                            curtable = (DataTableEx)tablestack.Pop();
                        }
                        #endregion
                    }
                    else //the node was not one we handled yet
                    {
                        // SutaState is not a key of the tables map, so its end tag needs its own
                        // pop; the next check handles the end tags of mapped table elements.
                        if (curtable.TableName == "Company940StateCreditReductions" && xr.Name == "SutaState" && xr.NodeType == XmlNodeType.EndElement)
                        {
                            curtable = (DataTableEx)tablestack.Pop();
                        }

                        if ((this.tables.Contains(xr.Name) && xr.NodeType == XmlNodeType.EndElement))
                        {
                            curtable = (DataTableEx)tablestack.Pop();
                        }

                        // Text, CDATA and comments are logged and otherwise ignored, so values in
                        // element text are never read.
                        if (xr.NodeType != XmlNodeType.Whitespace && xr.NodeType != XmlNodeType.Element && xr.NodeType != XmlNodeType.EndElement && xr.NodeType != XmlNodeType.XmlDeclaration)
                        {
                            // don't care about these, but let's log them anyway.
                            MagDataSet.WriteIfLogging("There was an unexpected NodeType in the Xml.  NodeType - '" + xr.NodeType.ToString() + "' NodeName - '" + xr.Name + "' NodeValue - '" + xr.Value + "'.");
                        }
                    }
					#endregion
				}
			}
			catch (Exception ex)
			{
				// Any error, including a pop from an empty stack on unbalanced tags, stops
				// reading, and the rows read so far are still returned.
				MagDataSet.WriteIfLogging("Error reading Xml, the data read so far is incomplete: " + ex.Message);
			}
            MagDataSet.WriteIfLogging("We had " + missingpk.ToString() + " missing/blank primary keys (for speed purposes)");
			if (MagDataSet.logwriter != null)
			{
                // The log is closed after every extract, so the next run must open a new log
                // through Init.
                MagDataSet.logwriter.Close();
            }
            return mds;
		}

        #endregion

        /// <summary>
        /// Maps an XML element name to a table name in MagDataSet; an element opens a table only
        /// when its name is a key here. The same table name can be reached only through its own
        /// key, for example "Employee" opens EmployeeInfo.
        /// </summary>
        private void InitializeTablesHash()
        {
            //CompanyInfo
            //CompanyEParameterInfo
            //EmployeeInfo
            //EmployeeSutaInfo
            //EmployeeStateOtherInfo
            //EmployeeStateW2Info
            //EmployeeLocalW2Info
            //EmployeeLocalOtherInfo
            //CompanyStateW2Info
            //CompanyLocalW2Info
            //PayrollTaxDeposits
            //CompanySutaInfo
            //CompanyFederalW2Info
            //CompanyCanadaInfo
            //EmployeeFederalW2Info
            //EmployeeCanadaInfo
            //VendorInfo
            //Company1099Info
            //CompanyContribution401kInfo
            //EmployeeContribution401kInfo
            //EmployeeOtherDeductionInfo
            //TotalInfo
            this.tables = new Hashtable();
            this.tables.Add("Company", "CompanyInfo");
            this.tables.Add("Employee", "EmployeeInfo");
            this.tables.Add("Suta", "EmployeeSutaInfo");
            this.tables.Add("StateOther", "EmployeeStateOtherInfo");
            this.tables.Add("StateW2", "EmployeeStateW2Info");
            this.tables.Add("LocalW2", "EmployeeLocalW2Info");
            this.tables.Add("LocalOther", "EmployeeLocalOtherInfo");
            this.tables.Add("CompanyStateW2Info", "CompanyStateW2Info");
            this.tables.Add("CompanyLocalW2Info", "CompanyLocalW2Info");
            this.tables.Add("TaxDeposit", "PayrollTaxDeposits");
            this.tables.Add("CompanySutaInfo", "CompanySutaInfo");
            this.tables.Add("CompanyFederalW2Info", "CompanyFederalW2Info");
            this.tables.Add("CompanyCanadaInfo", "CompanyCanadaInfo");
            this.tables.Add("CompanyNewHireInfo", "CompanyNewHireInfo");
            this.tables.Add("FederalW2", "EmployeeFederalW2Info");
            this.tables.Add("Canada", "EmployeeCanadaInfo");
            this.tables.Add("Vendor", "VendorInfo");
            this.tables.Add("Company1099Info", "Company1099Info");
            this.tables.Add("CompanyContribution401kInfo", "CompanyContribution401kInfo");
            this.tables.Add("Contribution401k", "EmployeeContribution401kInfo");
            this.tables.Add("OtherDeduction", "EmployeeOtherDeductionInfo");
            this.tables.Add("ChildSupport", "EmployeeChildSupportInfo");
            this.tables.Add("CompanyChildSupportInfo", "CompanyChildSupportInfo");
            this.tables.Add("Form1099", "Vendor1099Info");
            this.tables.Add("Company941Info", "Company941Info");
            this.tables.Add("Company940Info", "Company940Info");
            this.tables.Add("Company940StateCreditReduction", "Company940StateCreditReductions");
            this.tables.Add("CanadaROE", "EmployeeCanadaROEInfo");
            this.tables.Add("Dependent", "EmployeeDependentInfo");
            this.tables.Add("Insurance", "EmployeeInsuranceInfo");
            this.tables.Add("CompanySSNVInfo", "CompanySSNVInfo");
            //start Fax Stuff
            this.tables.Add("Worksite", "CompanyWorksiteInfo");
            this.tables.Add("CompanyWorkersCompensationInfo", "CompanyWorkersCompensationInfo");
            this.tables.Add("CurrentEmploymentStatistics", "CompanyCurrentEmploymentStatisticsInfo");
            this.tables.Add("Company8027Info", "Company8027Info");
            //end fax stuff
            this.tables.Add("OtherInformation", "EmployeeCanadaOtherInfo");
            this.tables.Add("Client", "Company941ScheduleR");
            //CB 13274
            this.tables.Add("Payment", "PaymentInfo");
            this.tables.Add("PaymentHistory", "PaymentHistoryInfo");
            this.tables.Add("Liability", "LiabilityInfo");
            this.tables.Add("LiabilityDetail", "LiabilityDetailInfo");
            this.tables.Add("EParameter", "CompanyEParameterInfo");
            //Ends
            //start CB 16301
            this.tables.Add("EncryptedField", "CompanyEncryptedFieldInfo");
            
            this.tables.Add("Total", "TotalInfo");

        }

		/// <summary>
		/// Attributes copied into each new row besides the key columns, listed per table name. An
		/// attribute missing from the element leaves the column as null.
		/// </summary>
		private void InitializeNonKeyAttributesHash()
		{
			this.nonkeyattributes = new Hashtable();
			ArrayList arraylist = new ArrayList();
			arraylist.Add("IsSubmitter");
			this.nonkeyattributes.Add("CompanyInfo", arraylist);

            arraylist = new ArrayList();
            arraylist.Add("DataType");
            this.nonkeyattributes.Add("CompanyEParameterInfo", arraylist);

            ////CB 13274 Start
            arraylist = new ArrayList();
            arraylist.Add("SubjectWages");
            arraylist.Add("OneBankingDayIndicator");
            this.nonkeyattributes.Add("LiabilityInfo", arraylist);
            //CB 13274 Ends
        }
    }
}
