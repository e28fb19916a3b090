/*
 * Static data-access helpers over SQL Server Compact database files. One shared configuration
 * database holds settings, installed repositories and PropertyConv conversion rows, and one
 * database per kyokaID holds questions, prints, print lists, templates, names, property types,
 * property values and a denormalized GridTbl. Most methods open their own SqlCeConnection, run one
 * or a few parameterized commands and close it, turning SqlCeException into a message box and a
 * null, 0 or -1 result instead of rethrowing. ExcelQuestionSave flags a question with uppdate = 1
 * and resolves its category tag through the shared static strTag; ExcelPropertySave then stores
 * its property values. AddGridTbl or UppdateGridTbl later copy flagged questions into GridTbl and
 * clear the flag, while MakeGridTbl rebuilds GridTbl from scratch. Stored paths replace the root
 * folder with a {root} placeholder that is expanded again on read.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace CalriTix.MyClass
{
    /// <summary>
    /// Holder of static members only, with no per-instance state; the only shared mutable state is
    /// strTag.
    /// </summary>
    public sealed class ClsDB
    {

        /// <summary>
        /// Result slot for category lookups: ExcelQuestionSave and ExcelPrintSave reset it to an
        /// empty string, call GetCategoryTag, then read it, and SearchNode writes the Tag attribute
        /// of a matching XML node into it. Because it is static and shared, two category lookups
        /// must not run at the same time, and a lookup that finds nothing leaves the empty string
        /// the caller set.
        /// </summary>
        public static string strTag;

        #region "データベース"

        /// <summary>
        /// Computes the base folder under which the databases and data folders used by this class
        /// live, starting from the machine-wide common application data folder.
        /// </summary>
        public static string GetSysavelRoot()
        {
            string strRoot = "";

            // CommonApplicationData is the folder shared by all users of the machine, so every
            // user resolves to the same root and therefore to the same database files.
            string strData = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            // When the path contains the text ProgramData, every occurrence of it is replaced by a
            // different folder name, so with C:\ProgramData the root becomes a sibling folder on
            // C:. A path without that text is used unchanged as the root.
            if (strData.Contains("ProgramData"))
            {
                strRoot = strData.Replace("ProgramData", "SysavelDB");
            }
            else
            {
                strRoot = strData;
            }

            return strRoot;
        }

        /// <summary>
        /// Builds the connection string for the shared configuration database, a fixed .sdf file
        /// below the root and a fixed subfolder. Settings, repositories and PropertyConv queries go
        /// here, while per-subject data goes through GetConnectStringKyoka.
        /// </summary>
        public static string GetConnectString()
        {
            string strRes;
            string strRoot;

            strRoot = GetSysavelRoot();
            strRes = "Data Source=" + strRoot + @"\keirinkanHS\Configure.sdf;Password=;Persist Security Info=False";
            return strRes;
        }

        /// <summary>
        /// Builds the connection string for one subject database: kyokaID becomes a folder name
        /// between the fixed subfolder and Repository.sdf, so the value returned by GetKyokaID
        /// selects the file. Nothing checks that the folder or file exists; a missing file only
        /// shows up when a caller opens the connection.
        /// </summary>
        public static string GetConnectStringKyoka(string kyokaID)
        {
            string strRes;
            string strRoot;

            strRoot = GetSysavelRoot();
            strRes = "Data Source=" + strRoot + @"\keirinkanHS\" + kyokaID + @"\Repository.sdf;Password=;Persist Security Info=False";
            return strRes;
        }

        /// <summary>
        /// Stores a name/value pair in the settings table as an upsert: a count query decides
        /// between an INSERT that sets created and modified, and an UPDATE that touches only value
        /// and modified.
        /// </summary>
        public static void SetSettings(string strName, string strValue)
        {
            string connStr = GetConnectString();
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT Count(*) FROM settings Where name = @NAME";
                    SqlCeCommand cmdCount = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollectionC = new List<SqlCeParameter>();
                    prmCollectionC.Add(new SqlCeParameter("@NAME", strName));
                    foreach (SqlCeParameter prm in prmCollectionC)
                    {
                        cmdCount.Parameters.Add(prm);
                    }
                    // Count(*) returns exactly one int row, so the cast meets no null. The count
                    // and the write that follows are separate statements with no transaction
                    // around them.
                    int retValue = (int)cmdCount.ExecuteScalar();

                    // No row with this name yet: insert it with both timestamps set to the current
                    // local time.
                    if (retValue == 0)
                    {
                        strSql = @"INSERT INTO settings (name, value, created, modified) 
                        VALUES (@NAME, @VALUE, @CREATED, @MODIFIED)";
                        SqlCeCommand cmdLoad = new SqlCeCommand(strSql, cn);
                        List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                        prmCollection.Add(new SqlCeParameter("@NAME", strName));
                        prmCollection.Add(new SqlCeParameter("@VALUE", strValue));
                        prmCollection.Add(new SqlCeParameter("@CREATED", System.DateTime.Now));
                        prmCollection.Add(new SqlCeParameter("@MODIFIED", System.DateTime.Now));
                        foreach (SqlCeParameter prm in prmCollection)
                        {
                            cmdLoad.Parameters.Add(prm);
                        }
                        cmdLoad.ExecuteNonQuery();
                    }
                    else
                    {
                        // Existing name: only value and modified change, so created keeps the time
                        // of the first write. If several rows share the name, all of them are
                        // updated.
                        strSql = @"UPDATE settings  
                        SET value = @VALUE, modified = @MODIFIED
                        Where name = @NAME";
                        SqlCeCommand cmdLoad = new SqlCeCommand(strSql, cn);
                        List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                        prmCollection.Add(new SqlCeParameter("@NAME", strName));
                        prmCollection.Add(new SqlCeParameter("@VALUE", strValue));
                        prmCollection.Add(new SqlCeParameter("@MODIFIED", System.DateTime.Now));
                        foreach (SqlCeParameter prm in prmCollection)
                        {
                            cmdLoad.Parameters.Add(prm);
                        }
                        cmdLoad.ExecuteNonQuery();
                    }
                }
                catch (SqlCeException ex)
                {
                    // Database errors are shown to the user and otherwise ignored; the caller gets
                    // no signal that the value was not stored.
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    // Close in finally runs on both the success and the error path; the using
                    // block then disposes the already closed connection.
                    if (cn != null)
                        cn.Close();
                }
            }
        }

        /// <summary>
        /// Returns a setting by name. Two names are answered without the database: RootFolder and
        /// TempFolder are derived from the root on every call, so rows with those names in settings
        /// are never read through this method.
        /// </summary>
        public static string GetSettings(string strName)
        {
            string strRes = null;
            string strRoot = GetSysavelRoot();
            string strRootFolder = strRoot + @"\keirinkanHS";
            string strTempFolder = strRoot + @"\keirinkanHS\TEMP";

            if (strName == "RootFolder")
            {
                // These two names resolve even when the configuration database is missing, since
                // no connection is opened for them.
                return strRootFolder;
            }

            if (strName == "TempFolder")
            {
                return strTempFolder;
            }

            string connStr = GetConnectString();
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT value FROM settings Where name = @NAME";
                    SqlCeCommand cmdLoad = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                    prmCollection.Add(new SqlCeParameter("@NAME", strName));
                    foreach (SqlCeParameter prm in prmCollection)
                        cmdLoad.Parameters.Add(prm);

                    // ExecuteScalar returns null when no row matches, and that null flows back to
                    // the caller. With several matching rows, the value of the first row returned
                    // is used.
                    strRes = (string)cmdLoad.ExecuteScalar();
                }
                catch (SqlCeException ex)
                {
                    // On a database error strRes stays null, the same result as for a missing
                    // name.
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return strRes;
        }

        /// <summary>
        /// Reads the contents column of the CurrentKyoka settings row, which is the display text
        /// that KyokaSave stores from strDisp. GetKyokaID reads the value column of the same row.
        /// </summary>
        public static string GetKyoka()
        {
            string strRes = "";
            string connStr = GetConnectString();
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT contents FROM settings Where name = 'CurrentKyoka'";
                    SqlCeCommand cmdLoad = new SqlCeCommand(strSql, cn);

                    // A missing CurrentKyoka row gives null here, replacing the empty-string
                    // default; a database error keeps the empty string.
                    strRes = (string)cmdLoad.ExecuteScalar();
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return strRes;
        }

        /// <summary>
        /// Returns the value column of the CurrentKyoka row: the code that KyokaSave stores from
        /// strCode, and that callers pass as kyokaID to GetConnectStringKyoka.
        /// </summary>
        public static string GetKyokaID()
        {
            string strRes = "";
            string connStr = GetConnectString();
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT value FROM settings Where name = 'CurrentKyoka'";
                    SqlCeCommand cmdLoad = new SqlCeCommand(strSql, cn);

                    strRes = (string)cmdLoad.ExecuteScalar();
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return strRes;
        }

        /// <summary>
        /// Lists code and title of the installed repositories rows in the shared configuration
        /// database. Returns null if the query fails, otherwise a table that may have no rows.
        /// </summary>
        public static DataTable GetDataSetTextBooks()
        {
            string connStr = GetConnectString();
            DataSet ds = new DataSet("TextBook");
            SqlCeDataAdapter da;
            DataTable tblData = null;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    // Only rows with installed = 1 are listed; any other value, and NULL, are left
                    // out.
                    string strSql = "SELECT code, title FROM repositories Where installed = 1";
                    da = new SqlCeDataAdapter(strSql, cn);
                    da.Fill(ds, "Text");
                    tblData = ds.Tables["Text"];
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return tblData;
        }

        /// <summary>
        /// Saves one of five folder paths of a subject row in repositories. Before writing, the
        /// current root is replaced by the {root} placeholder, so the stored value stays valid if
        /// the root changes. With root R, the path R\data\img is stored as {root}\data\img.
        /// </summary>
        public static void SetPathName(string kyokaID, string id, string strPath)
        {
            string strRoot = GetSysavelRoot();
            // Replace substitutes every occurrence of the root text in the path, not only a
            // leading one.
            strPath = strPath.Replace(strRoot, "{root}");

            string connStr = GetConnectString();
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "UPDATE repositories ";
                    // id picks the column to update. The five accepted values map one-to-one to
                    // the five *_path columns that GetPathName reads back.
                    switch (id)
                    {
                        case "question":
                            strSql += "SET question_path = @PATH";
                            break;
                        case "my_question":
                            strSql += "SET my_question_path = @PATH";
                            break;
                        case "print":
                            strSql += "SET print_path = @PATH";
                            break;
                        case "my_print":
                            strSql += "SET my_print_path = @PATH";
                            break;
                        case "image":
                            strSql += "SET image_path = @PATH";
                            break;
                        default:
                            break;
                    }
                    // kyokaID is matched against the code column, the same key that
                    // GetDataSetTextBooks lists.
                    strSql += " Where code = @KYOKA";

                    SqlCeCommand cmdUpdate = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                    // The path parameter already carries the {root} placeholder substituted above.
                    prmCollection.Add(new SqlCeParameter("@PATH", strPath));
                    prmCollection.Add(new SqlCeParameter("@KYOKA", kyokaID));
                    foreach (SqlCeParameter prm in prmCollection)
                    {
                        cmdUpdate.Parameters.Add(prm);
                    }
                    cmdUpdate.ExecuteNonQuery();
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
        }

        /// <summary>
        /// Returns the folder for one kind of data of a subject. A path stored in repositories is
        /// expanded by replacing {root} with the current root. When no path is stored, a default
        /// folder is built from kyokaID plus a suffix chosen by id. myflg appends MyData in both
        /// cases, and without a stored path it also moves the default from the optical drive to the
        /// root.
        /// </summary>
        public static string GetPathName(string kyokaID, string id, bool myflg)
        {
            object obj;
            string strRes = "";
            string strID = null;
            string connStr = GetConnectString();
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    // The switch chooses both the column to read and the suffix strID used by the
                    // fallback paths below; question and my_question share the same suffix.
                    string strSql = "Select ";
                    switch (id)
                    {
                        case "question":
                            strSql += "question_path";
                            strID = "_問題";
                            break;
                        case "my_question":
                            strSql += "my_question_path";
                            strID = "_問題";
                            break;
                        case "print":
                            strSql += "print_path";
                            strID = "_プリント";
                            break;
                        case "my_print":
                            strSql += "my_print_path";
                            strID = "_マイプリント";
                            break;
                        case "image":
                            strSql += "image_path";
                            strID = "_画像集";
                            break;
                        default:
                            break;
                    }
                    strSql += " From repositories Where code = @KYOKA";

                    SqlCeCommand cmdGet = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                    prmCollection.Add(new SqlCeParameter("@KYOKA", kyokaID));
                    foreach (SqlCeParameter prm in prmCollection)
                        cmdGet.Parameters.Add(prm);

                    obj = cmdGet.ExecuteScalar();
                    // A row whose column is NULL gives DBNull, and no matching row gives null,
                    // which the cast below keeps as null. Both cases end in the fallback branch.
                    if (obj == System.DBNull.Value)
                    {
                        strRes = null;
                    }
                    else
                    {
                        strRes = (string)obj;
                    }
                }
                catch
                {
                    // Any exception, not only SqlCeException, makes the whole method return null
                    // at once and skips the fallback paths; the finally block still closes the
                    // connection.
                    return null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }

            // Example: a stored {root}\q with root R and myflg true gives R\q\MyData. An empty
            // stored string counts as no path.
            if (!string.IsNullOrEmpty(strRes))
            {
                string strRoot = GetSysavelRoot();
                strRes = strRes.Replace("{root}", strRoot);
                if (myflg)
                {
                    // MyData is appended in this branch and also in the personal fallback below,
                    // so with myflg a caller always gets a path ending in MyData.
                    strRes += @"\MyData";
                }
            }
            else
            {
                // No stored path: personal data goes below the root and the fixed subfolder, in a
                // folder named kyokaID plus strID, with MyData appended.
                if (myflg)
                {
                    string strRoot = GetSysavelRoot();
                    strRes = strRoot + @"\keirinkanHS\" + kyokaID + strID + @"\MyData";
                }
                else
                {
                    // Otherwise the folder is on the optical drive found by GetDrive, combined
                    // with the CD_DATA_PATH value of Globals.ThisAddIn. If no such drive exists,
                    // GetDrive returns null, string concatenation treats it as empty, and the
                    // result begins with the colon.
                    string strDrv = GetDrive();
                    strRes = strDrv + ":" + Globals.ThisAddIn.CD_DATA_PATH
                           + @"\" + kyokaID + strID;
                }
            }

            return strRes;
        }

        /// <summary>
        /// Lists id, title and path from the Templates table when bunrui is 1, and from the names
        /// table for any other value, ordered by the sort column; both tables must carry those
        /// columns. Returns null on a database error.
        /// </summary>
        public static DataTable GetDataSetTemplates(string kyokaID, int bunrui)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            DataSet ds = new DataSet("Templates");
            SqlCeDataAdapter da;
            DataTable tblData = null;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    string strSql = "SELECT id, title, path ";
                    if (bunrui == 1)
                    {
                        strSql += " FROM Templates ";
                    }
                    else
                    {
                        strSql += " FROM names ";
                    }
                    strSql += " Order By sort";
                    da = new SqlCeDataAdapter(strSql, cn);
                    da.Fill(ds, "Template");
                    tblData = ds.Tables["Template"];
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return tblData;
        }

        /// <summary>
        /// Looks up the id of the question whose filename equals fields[12] and returns it as a
        /// decimal string, or null when there is none or the query fails. Both branches of the
        /// kyokaID test read the same index, so the subject does not change the field used.
        /// </summary>
        public static string ExcelQuestionExist(string kyokaID, string[] fields)
        {
            string retVal = null;

            string strFileName;
            if (kyokaID == "Math")
            {
                strFileName = fields[12];
            }
            else
            {
                strFileName = fields[12];
            }

            object retValue;
            string connStr = GetConnectStringKyoka(kyokaID);
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT id FROM questions Where filename = @FILENAME";
                    SqlCeCommand cmdCount = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollectionC = new List<SqlCeParameter>();
                    prmCollectionC.Add(new SqlCeParameter("@FILENAME", strFileName));
                    foreach (SqlCeParameter prm in prmCollectionC)
                    {
                        cmdCount.Parameters.Add(prm);
                    }
                    // ExecuteScalar gives null when no row matches. The id is cast straight to
                    // int, so the column must hold an int value, and with duplicate filenames the
                    // first row returned wins.
                    retValue = cmdCount.ExecuteScalar();
                    if (retValue == null)
                    {
                        retVal = null;
                    }
                    else
                    {
                        int tmp = (int)retValue;
                        retVal = tmp.ToString();
                    }
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                    retVal = null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Same lookup as ExcelQuestionExist, but the filename is passed in directly instead of
        /// being taken from a field array.
        /// </summary>
        public static string GetQIDFromFilename(string kyokaID, string fileName)
        {
            string retVal = null;

            string strFileName = fileName;

            object retValue;
            string connStr = GetConnectStringKyoka(kyokaID);
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT id FROM questions Where filename = @FILENAME";
                    SqlCeCommand cmdCount = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollectionC = new List<SqlCeParameter>();
                    prmCollectionC.Add(new SqlCeParameter("@FILENAME", strFileName));
                    foreach (SqlCeParameter prm in prmCollectionC)
                    {
                        cmdCount.Parameters.Add(prm);
                    }
                    retValue = cmdCount.ExecuteScalar();
                    if (retValue == null)
                    {
                        retVal = null;
                    }
                    else
                    {
                        int tmp = (int)retValue;
                        retVal = tmp.ToString();
                    }
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                    retVal = null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Finds a print's id by its stored filename in the prints table; returns null when it is
        /// missing or on a database error.
        /// </summary>
        public static string GetPIDFromFilename(string kyokaID, string fileName)
        {
            string retVal = null;

            string strFileName = fileName;

            object retValue;
            string connStr = GetConnectStringKyoka(kyokaID);
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT id FROM prints Where filename = @FILENAME";
                    SqlCeCommand cmdCount = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollectionC = new List<SqlCeParameter>();
                    prmCollectionC.Add(new SqlCeParameter("@FILENAME", strFileName));
                    foreach (SqlCeParameter prm in prmCollectionC)
                    {
                        cmdCount.Parameters.Add(prm);
                    }
                    retValue = cmdCount.ExecuteScalar();
                    if (retValue == null)
                    {
                        retVal = null;
                    }
                    else
                    {
                        int tmp = (int)retValue;
                        retVal = tmp.ToString();
                    }
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                    retVal = null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Checks whether a print for a field row exists. The filename is fields[1] with .docx
        /// appended, the same name ExcelPrintSave stores, so fields[1] = A01 looks for A01.docx.
        /// </summary>
        public static string ExcelPrintExist(string kyokaID, string[] fields)
        {
            string retVal = null;

            object retValue;
            string connStr = GetConnectStringKyoka(kyokaID);
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT id FROM prints Where filename = @FILENAME";
                    SqlCeCommand cmdCount = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollectionC = new List<SqlCeParameter>();
                    string strFileName = fields[1] + ".docx";
                    prmCollectionC.Add(new SqlCeParameter("@FILENAME", strFileName));
                    foreach (SqlCeParameter prm in prmCollectionC)
                    {
                        cmdCount.Parameters.Add(prm);
                    }
                    retValue = cmdCount.ExecuteScalar();
                    if (retValue == null)
                    {
                        retVal = null;
                    }
                    else
                    {
                        int tmp = (int)retValue;
                        retVal = tmp.ToString();
                    }
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                    retVal = null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Proposes the next id for the names table as one more than the current maximum: with a
        /// largest id of 1005 it returns 1006.
        /// </summary>
        public static string GetNamesID(string kyokaID)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            string strRes = "1001";
            object retValue;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT Max(id) FROM names";

                    SqlCeCommand cmdCount = new SqlCeCommand(strSql, cn);
                    retValue = cmdCount.ExecuteScalar();
                    // Max over an empty table returns one NULL row, which arrives as DBNull, so
                    // the first id handed out is 1001. On a database error the initial value 1001
                    // is returned unchanged.
                    if (retValue == System.DBNull.Value)
                    {
                        strRes = "1001";
                    }
                    else
                    {
                        // The number is only computed, not reserved. The caller has to insert a
                        // row with it before another call will see a higher maximum.
                        int tmp = (int)retValue + 1;
                        strRes = tmp.ToString();
                    }
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return strRes;
        }

        /// <summary>
        /// Same next-id rule as GetNamesID, applied to the templates table and starting at 1001
        /// when it is empty.
        /// </summary>
        public static string GetTemplatesID(string kyokaID)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            string strRes = "1001";
            object retValue;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT Max(id) FROM templates";

                    SqlCeCommand cmdCount = new SqlCeCommand(strSql, cn);
                    retValue = cmdCount.ExecuteScalar();
                    if (retValue == System.DBNull.Value)
                    {
                        strRes = "1001";
                    }
                    else
                    {
                        int tmp = (int)retValue + 1;
                        strRes = tmp.ToString();
                    }
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return strRes;
        }

        /// <summary>
        /// Next question id over the whole questions table: one past the maximum, or 10001 when the
        /// table is empty or the query fails.
        /// </summary>
        public static string GetMondaiID(string kyokaID)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            string strRes = "10001";
            object retValue;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT Max(id) FROM questions";
                    SqlCeCommand cmdCount = new SqlCeCommand(strSql, cn);
                    retValue = cmdCount.ExecuteScalar();
                    if (retValue == System.DBNull.Value)
                    {
                        strRes = "10001";
                    }
                    else
                    {
                        int tmp = (int)retValue + 1;
                        strRes = tmp.ToString();
                    }
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return strRes;
        }

        /// <summary>
        /// Next question id inside one of two numeric bands. myFlag 1 looks only at ids below
        /// 200000 and starts at 100001; any other value looks at ids from 200000 up and starts at
        /// 200001. With ids 100001 to 100007 and 200003 present, myFlag 1 yields 100008 and myFlag
        /// 0 yields 200004.
        /// </summary>
        public static string GetMondaiID2(string kyokaID, int myFlag)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            string strRes = "100001";
            string strSql;
            object retValue;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    if (myFlag == 1)
                    {
                        // The lower band has no lower bound, so ids made by GetMondaiID, which
                        // start at 10001, also count toward its maximum.
                        strSql = "SELECT Max(id) FROM questions Where id < 200000";
                    }
                    else
                    {
                        // Ids of exactly 200000 fall into this upper band, together with
                        // everything above.
                        strSql = "SELECT Max(id) FROM questions Where id >= 200000";
                    }
                    SqlCeCommand cmdCount = new SqlCeCommand(strSql, cn);
                    retValue = cmdCount.ExecuteScalar();
                    if (retValue == System.DBNull.Value)
                    {
                        if (myFlag == 1)
                        {
                            strRes = "100001";
                        }
                        else
                        {
                            strRes = "200001";
                        }
                    }
                    else
                    {
                        // A band that reaches its limit simply continues past it: a largest
                        // lower-band id of 199999 yields 200000, which the upper-band query then
                        // counts as its own.
                        int tmp = (int)retValue + 1;
                        strRes = tmp.ToString();
                    }
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return strRes;
        }

        /// <summary>
        /// Print counterpart of GetMondaiID2, with the same bands and starting values, over the
        /// prints table.
        /// </summary>
        public static string GetPrintID2(string kyokaID, int myFlag)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            string strRes = "100001";
            object retValue;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    // This assignment is replaced by one of the two branches below, so only the
                    // banded queries run.
                    string strSql = "SELECT Max(id) FROM prints";
                    if (myFlag == 1)
                    {
                        strSql = "SELECT Max(id) FROM prints Where id < 200000";
                    }
                    else
                    {
                        strSql = "SELECT Max(id) FROM prints Where id >= 200000";
                    }
                    SqlCeCommand cmdCount = new SqlCeCommand(strSql, cn);
                    retValue = cmdCount.ExecuteScalar();
                    if (retValue == System.DBNull.Value)
                    {
                        if (myFlag == 1)
                        {
                            strRes = "100001";
                        }
                        else
                        {
                            strRes = "200001";
                        }
                    }
                    else
                    {
                        int tmp = (int)retValue + 1;
                        strRes = tmp.ToString();
                    }
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return strRes;
        }

        /// <summary>
        /// Next print id across the whole prints table, or 10001 when it is empty or the query
        /// fails.
        /// </summary>
        public static string GetPrintID(string kyokaID)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            string strRes = "10001";
            object retValue;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT Max(id) FROM prints";
                    SqlCeCommand cmdCount = new SqlCeCommand(strSql, cn);
                    retValue = cmdCount.ExecuteScalar();
                    if (retValue == System.DBNull.Value)
                    {
                        strRes = "10001";
                    }
                    else
                    {
                        int tmp = (int)retValue + 1;
                        strRes = tmp.ToString();
                    }
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return strRes;
        }

        /// <summary>
        /// Creates or updates the questions row for mondaiID from a field array. fields[12] is the
        /// filename, fields[13] the title, and fields[14] the category path, which is turned into a
        /// tag through the subject's question_category.xml. Returns 0 on success and -1 when a
        /// database error was shown.
        /// </summary>
        public static int ExcelQuestionSave(string kyokaID, string mondaiID, string[] fields)
        {
            int retVal = 0;

            string title = null;
            string bunrui = null;
            string filename = null;
            // Both branches read the same indexes; the kyokaID test does not change the mapping.
            if (kyokaID == "Math")
            {
                title = fields[13];
                bunrui = fields[14];
                filename = fields[12]; 
            }
            else
            {
                title = fields[13];
                bunrui = fields[14];
                filename = fields[12];
            }

            string connStr = GetConnectStringKyoka(kyokaID);

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT Count(*) FROM questions Where id = @ID";

                    SqlCeCommand cmdCount = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollectionC = new List<SqlCeParameter>();
                    prmCollectionC.Add(new SqlCeParameter("@ID", mondaiID));
                    foreach (SqlCeParameter prm in prmCollectionC)
                    {
                        cmdCount.Parameters.Add(prm);
                    }
                    // The number of rows with this id decides between insert and update below; the
                    // id goes in as a string parameter compared with the id column.
                    int retValue = (int)cmdCount.ExecuteScalar();

                    // The category XML sits in the subject folder next to the subject database,
                    // under the same root and fixed subfolder.
                    string strRoot = GetSysavelRoot();
                    string strKyokaDir = strRoot + @"\keirinkanHS\" + kyokaID;
                    string fileName = strKyokaDir + @"\question_category.xml";

                    // strTag is cleared first so a tag from an earlier call cannot leak into this
                    // row. If the category path is not found in the XML, an empty string is stored
                    // as category_code.
                    strTag = "";
                    GetCategoryTag(fileName, bunrui);
                    // Rows are marked with this my_flg text. IsMyMondai returns true only for a
                    // different marker, so rows written here never count as personal data.
                    string strMy = "収録データ";
                    // New id: insert with created and modified set to now and uppdate set to 1,
                    // which marks the question for AddGridTbl and UppdateGridTbl to rebuild its
                    // GridTbl row.
                    if (retValue == 0)
                    {
                        strSql = @"INSERT INTO questions (id, title, category_code, my_flg, created, modified, filename, uppdate) 
                        VALUES (@ID, @TITLE, @CATEGORY, @MYFLG, @CREATED, @MODIFIED, @FILENAME, @UPPDATE)";
                        SqlCeCommand cmdLoad = new SqlCeCommand(strSql, cn);
                        List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                        prmCollection.Add(new SqlCeParameter("@ID", mondaiID));
                        prmCollection.Add(new SqlCeParameter("@TITLE", title));
                        prmCollection.Add(new SqlCeParameter("@CATEGORY", strTag));
                        prmCollection.Add(new SqlCeParameter("@MYFLG", strMy));
                        prmCollection.Add(new SqlCeParameter("@CREATED", System.DateTime.Now));
                        prmCollection.Add(new SqlCeParameter("@MODIFIED", System.DateTime.Now));
                        prmCollection.Add(new SqlCeParameter("@FILENAME", filename));
                        prmCollection.Add(new SqlCeParameter("@UPPDATE", 1));
                        foreach (SqlCeParameter prm in prmCollection)
                        {
                            cmdLoad.Parameters.Add(prm);
                        }
                        cmdLoad.ExecuteNonQuery();
                    }
                    else
                    {
                        // Existing id: created is left as it was, and uppdate is set to 1 again so
                        // the grid copy is rebuilt with the new title, category and filename.
                        strSql = @"UPDATE questions  
                        SET title = @TITLE, category_code = @CATEGORY, uppdate = 1, 
                            my_flg = @MYFLG, modified = @MODIFIED, filename = @FILENAME
                        Where id = @ID";
                        SqlCeCommand cmdLoad = new SqlCeCommand(strSql, cn);
                        List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                        prmCollection.Add(new SqlCeParameter("@ID", mondaiID));
                        prmCollection.Add(new SqlCeParameter("@TITLE", title));
                        prmCollection.Add(new SqlCeParameter("@CATEGORY", strTag));
                        prmCollection.Add(new SqlCeParameter("@MYFLG", strMy));
                        prmCollection.Add(new SqlCeParameter("@MODIFIED", System.DateTime.Now));
                        prmCollection.Add(new SqlCeParameter("@FILENAME", filename));
                        foreach (SqlCeParameter prm in prmCollection)
                        {
                            cmdLoad.Parameters.Add(prm);
                        }
                        cmdLoad.ExecuteNonQuery();
                    }
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                    // Only SqlCeException is caught here; errors inside GetCategoryTag are handled
                    // there and do not reach this point.
                    retVal = -1;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Creates or updates a prints row for printID from a field array. fields[1] is the title,
        /// and with .docx appended the filename; fields[2] is the category path looked up in
        /// print_category.xml; fields[3] and fields[4] are a template title and a names title, both
        /// turned into ids. Returns 0 on success and -1 after a shown database error.
        /// </summary>
        public static int ExcelPrintSave(string kyokaID, string printID, string[] fields)
        {
            int retVal = 0;

            string connStr = GetConnectStringKyoka(kyokaID);

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT Count(*) FROM prints Where id = @ID";

                    SqlCeCommand cmdCount = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollectionC = new List<SqlCeParameter>();
                    prmCollectionC.Add(new SqlCeParameter("@ID", printID));
                    foreach (SqlCeParameter prm in prmCollectionC)
                    {
                        cmdCount.Parameters.Add(prm);
                    }
                    int retValue = (int)cmdCount.ExecuteScalar();

                    string strRoot = GetSysavelRoot();
                    string strKyokaDir = strRoot + @"\keirinkanHS\" + kyokaID;
                    string fileName = strKyokaDir + @"\print_category.xml";

                    // Same shared strTag protocol as ExcelQuestionSave, but run against the print
                    // category file.
                    strTag = "";
                    GetCategoryTag(fileName, fields[2]);
                    string strMy = "収録データ";
                    // Rows written here go into the directory code default.
                    // UpdatePrintDirectoryCode can move them later, and GetPrintDataSetTag lists
                    // prints by this code.
                    string strDir = "default";
                    string strFile = fields[1] + ".docx";

                    // The template and names lookups each open their own connection to the same
                    // file while cn stays open. GetPTemplateID returns null without a message when
                    // the title is unknown, and that null is passed on as the template id.
                    string templateID = GetPTemplateID(kyokaID, fields[3]);
                    string namesID = GetPNamesID(kyokaID, fields[4]);
                    // An unknown names title is reported together with the print title, and the
                    // print is still saved, with name id 1000 in its place.
                    if (namesID == null)
                    {
                        MessageBox.Show(fields[1] + " の タイトル・名前欄「" + fields[4] + "」は登録されていません！");
                        namesID = "1000";
                    }

                    // The insert path sets created and modified; the update path keeps created and
                    // rewrites every other imported column.
                    if (retValue == 0)
                    {
                        strSql = @"INSERT INTO prints (id, title, directory_code, category_code, template_id, name_id, my_flg, created, modified, filename) 
                        VALUES (@ID, @TITLE, @DIRECTORY, @CATEGORY, @TEMPLATEID, @NAMEID, @MYFLG, @CREATED, @MODIFIED, @FILENAME)";
                        SqlCeCommand cmdLoad = new SqlCeCommand(strSql, cn);
                        List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                        prmCollection.Add(new SqlCeParameter("@ID", printID));
                        prmCollection.Add(new SqlCeParameter("@TITLE", fields[1]));
                        prmCollection.Add(new SqlCeParameter("@DIRECTORY", strDir));
                        prmCollection.Add(new SqlCeParameter("@CATEGORY", strTag));
                        prmCollection.Add(new SqlCeParameter("@TEMPLATEID", templateID));
                        prmCollection.Add(new SqlCeParameter("@NAMEID", namesID));
                        prmCollection.Add(new SqlCeParameter("@MYFLG", strMy));
                        prmCollection.Add(new SqlCeParameter("@CREATED", System.DateTime.Now));
                        prmCollection.Add(new SqlCeParameter("@MODIFIED", System.DateTime.Now));
                        prmCollection.Add(new SqlCeParameter("@FILENAME", strFile));
                        foreach (SqlCeParameter prm in prmCollection)
                        {
                            cmdLoad.Parameters.Add(prm);
                        }
                        cmdLoad.ExecuteNonQuery();
                    }
                    else
                    {
                        strSql = @"UPDATE prints  
                        SET title = @TITLE, directory_code = @DIRECTORY, category_code = @CATEGORY,
                            template_id = @TEMPLATEID, name_id = @NAMEID,
                            my_flg = @MYFLG, modified = @MODIFIED, filename = @FILENAME
                        Where id = @ID";
                        SqlCeCommand cmdLoad = new SqlCeCommand(strSql, cn);
                        List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                        prmCollection.Add(new SqlCeParameter("@ID", printID));
                        prmCollection.Add(new SqlCeParameter("@TITLE", fields[1]));
                        prmCollection.Add(new SqlCeParameter("@DIRECTORY", strDir));
                        prmCollection.Add(new SqlCeParameter("@CATEGORY", strTag));
                        prmCollection.Add(new SqlCeParameter("@TEMPLATEID", templateID));
                        prmCollection.Add(new SqlCeParameter("@NAMEID", namesID));
                        prmCollection.Add(new SqlCeParameter("@MYFLG", strMy));
                        prmCollection.Add(new SqlCeParameter("@MODIFIED", System.DateTime.Now));
                        prmCollection.Add(new SqlCeParameter("@FILENAME", strFile));
                        foreach (SqlCeParameter prm in prmCollection)
                        {
                            cmdLoad.Parameters.Add(prm);
                        }
                        cmdLoad.ExecuteNonQuery();
                    }
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                    retVal = -1;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Writes the property values of one question from the field array, one property type at a
        /// time. Each value may be translated through ConvertItemValue, its type id is looked up by
        /// name with GetTypeID, and PropertySave stores it. A type missing from the subject
        /// database is skipped, and PropertySave skips null or empty values. The return value is
        /// the result of the last PropertySave that ran, so an earlier -1 can be replaced by a
        /// later 0.
        /// </summary>
        public static int ExcelPropertySave(string kyokaID, string mondaiID, string[] fields)
        {
            int retVal = 0;
            string strRes;
            string strKamoku = "";
            string strGakkou = "";

            // 教科・科目
            strRes = ConvertItemValue("教科・科目", fields[0]);
            // ConvertItemValue returns the fifth column, a bar, then the fourth column.
            // Substring(2) drops the first character and the bar, which assumes the fifth column
            // holds a single character: 2|abc keeps abc.
            if (strRes != null)
            {
                strRes = strRes.Substring(2);
                // strKamoku keeps the raw symbol from field 0, not the converted text, and later
                // branches compare it with M. When no conversion row exists it stays empty, so
                // those branches take their non-M path.
                strKamoku = fields[0];
            }
            string strPropertyID = GetTypeID(kyokaID, "教科・科目");
            if (strPropertyID != null)
            {
                // When the conversion failed, strRes is null here and PropertySave returns 0
                // without writing.
                retVal = ClsDB.PropertySave(kyokaID, mondaiID, strPropertyID, strRes);
            }

            // 学校種
            strRes = ConvertItemValue("学校種", fields[2]);
            if (strRes != null)
            {
                strRes = strRes.Substring(2);
                // Unlike strKamoku, strGakkou keeps the converted text, and that text is what is
                // compared with JH below.
                strGakkou = strRes;
            }
            strPropertyID = GetTypeID(kyokaID, "学校種");
            if (strPropertyID != null)
            {
                retVal = ClsDB.PropertySave(kyokaID, mondaiID, strPropertyID, strRes);
            }

            // 収録冊子（年度）
            strRes = fields[3];
            // The value in fields[3] is stored as it is, without conversion.
            strPropertyID = GetTypeID(kyokaID, "収録冊子（年度）");
            if (strPropertyID != null)
            {
                retVal = ClsDB.PropertySave(kyokaID, mondaiID, strPropertyID, strRes);
            }

            // 収録冊子（分類）
            strRes = ConvertItemValue("収録冊子（分類）", fields[4]);
            // For this type an unknown symbol falls back to the raw field text instead of being
            // skipped.
            if (strRes != null)
            {
                strRes = strRes.Substring(2);
            }
            else
            {
                strRes = fields[4];
            }
            strPropertyID = GetTypeID(kyokaID, "収録冊子（分類）");
            if (strPropertyID != null)
            {
                retVal = ClsDB.PropertySave(kyokaID, mondaiID, strPropertyID, strRes);
            }

            //収録冊子（名称）
            string strMei = "";
            // The name value is built per strKamoku. For M it joins fields 4 and 5, adding field
            // 10 when strGakkou is JH; otherwise it is field 5 from its sixth character on. In
            // that case field 5 needs at least five characters, or Substring throws
            // ArgumentOutOfRangeException.
            if (strKamoku == "M")
            {
                if (strGakkou == "JH")
                {
                    strMei = fields[4] + fields[5] + fields[10];
                }
                else
                {
                    strMei = fields[4] + fields[5];
                }
            }
            else
            {
                strMei = fields[5].Substring(5);
            }

            strPropertyID = GetTypeID(kyokaID, "収録冊子（名称）");
            if (strPropertyID != null)
            {
                // Besides being saved, the same text is used as a series keyid: SetSeriesBunrui
                // sets instal = 1 on a matching series row, which makes that row appear in
                // GetDataSetSeriesPropaty.
                retVal = ClsDB.PropertySave(kyokaID, mondaiID, strPropertyID, strMei);
                SetSeriesBunrui(kyokaID, strMei);
            }

            // 学年・教科
            if (strKamoku == "M")
            {
                // Only for M: field 10 is converted under a different category name than the type
                // it is saved as, and falls back to the raw text when no conversion row exists.
                strRes = ConvertItemValue("教科", fields[10]);
                if (strRes != null)
                {
                    strRes = strRes.Substring(2);
                }
                else
                {
                    strRes = fields[10];
                }
                strPropertyID = GetTypeID(kyokaID, "学年・教科");
                if (strPropertyID != null)
                {
                    retVal = ClsDB.PropertySave(kyokaID, mondaiID, strPropertyID, strRes);
                }
            }

            // ページ
            if (strKamoku == "M")
            {
                // Both branches read field 6, and the page is stored without conversion.
                strRes = fields[6];
            }
            else
            {
                strRes = fields[6];
            }
            strPropertyID = GetTypeID(kyokaID, "ページ");
            if (strPropertyID != null)
            {
                retVal = ClsDB.PropertySave(kyokaID, mondaiID, strPropertyID, strRes);
            }

            // 問題種
            string strShu = "1";
            // strShu defaults to 1 and is replaced by the first character of the conversion
            // result; only kinds 2 and 3 go through the placeholder substitution below.
            string strSashi = "";
            string strMui = "";

            if (strKamoku == "M")
            {
                strSashi = fields[7];
                strMui = fields[8];
            }
            else
            {
                strSashi = fields[7];
                strMui = fields[8];
            }

            // Field 7 holds the kind symbol and field 8 carries the scale text that fills it in;
            // both branches read the same indexes.
            strRes = ConvertItemValue("問題種", strSashi);
            if (strRes != null)
            {
                // Example: a conversion result of 2|scale n keeps 2 as the kind and scale n as the
                // text.
                strShu = strRes.Substring(0, 1);
                strRes = strRes.Substring(2);
            }

            // For kinds 2 and 3, the letter n in the converted text, and for two-part symbols also
            // m, is replaced with numbers cut from field 8. Replace changes every occurrence of
            // the letter. If strSashi has no conversion row, strShu stays 1 and this block is
            // skipped, which also keeps a null strRes away from Replace.
            if (strShu == "2" || strShu == "3")
            {
                switch (strSashi)
                {
                    case "StA":
                        {
                            // The St symbols drop the first three characters of field 8: a field
                            // value of StA5 gives 5, so a text containing n gets 5 in its place.
                            string strScale = strMui.Substring(3);
                            strRes = strRes.Replace("n", strScale);
                        }
                        break;
                    case "StB":
                        {
                            string strScale = strMui.Substring(3);
                            strRes = strRes.Replace("n", strScale);
                        }
                        break;
                    case "StC":
                        {
                            string strScale = strMui.Substring(3);
                            strRes = strRes.Replace("n", strScale);
                        }
                        break;
                    case "StD":
                        {
                            string strScale = strMui.Substring(3);
                            strRes = strRes.Replace("n", strScale);
                        }
                        break;
                    case "StE":
                        {
                            string strScale = strMui.Substring(3);
                            strRes = strRes.Replace("n", strScale);
                        }
                        break;
                    case "Sm":
                        {
                            // Two-letter symbols drop only two characters, so Sm7 gives 7.
                            string strScale = strMui.Substring(2);
                            strRes = strRes.Replace("n", strScale);
                        }
                        break;
                    case "Bu":
                        {
                            string strScale = strMui.Substring(2);
                            strRes = strRes.Replace("n", strScale);
                        }
                        break;
                    case "Sy":
                        {
                            // Sy and Su carry two numbers separated by a hyphen after the
                            // two-letter prefix: Sy3-5 gives 3 for n and 5 for m. Without a
                            // hyphen, IndexOf returns -1 and Substring(0, -1) throws.
                            string strMuiTemp = strMui.Substring(2);
                            string strScale = strMuiTemp.Substring(0, strMuiTemp.IndexOf("-"));
                            string strScale2 = strMuiTemp.Substring(strMuiTemp.IndexOf("-") + 1);
                            strRes = strRes.Replace("n", strScale);
                            strRes = strRes.Replace("m", strScale2);
                        }
                        break;
                    case "Su":
                        {
                            string strMuiTemp = strMui.Substring(2);
                            string strScale = strMuiTemp.Substring(0, strMuiTemp.IndexOf("-"));
                            string strScale2 = strMuiTemp.Substring(strMuiTemp.IndexOf("-") + 1);
                            strRes = strRes.Replace("n", strScale);
                            strRes = strRes.Replace("m", strScale2);
                        }
                        break;
                    // Other symbols keep the converted text unchanged, even for kinds 2 and 3.
                    default:
                        break;
                }
            }

            strPropertyID = GetTypeID(kyokaID, "問題種");
            if (strPropertyID != null)
            {
                retVal = ClsDB.PropertySave(kyokaID, mondaiID, strPropertyID, strRes);
            }

            // 問題番号
            if (strKamoku == "M")
            {
                strRes = fields[9];
            }
            else
            {
                strRes = fields[9];
            }
            // The number is normalized to three digits: 7 becomes 007 and 42 becomes 042. Empty
            // input, and anything that is not one to three ASCII digits such as 1234 or 12a,
            // becomes 999.
            string strStr = strRes;
            if (string.IsNullOrEmpty(strStr))
            {
                strStr = "999";
            }

            string strTemp = "";
            // The pattern also accepts an empty string, but strStr was already replaced by 999
            // when empty, so int.Parse never sees one.
            const string pattern = @"^[0-9]{0,3}$";
            if (System.Text.RegularExpressions.Regex.IsMatch(strStr, pattern))
            {
                // At most three digits reach int.Parse, so it cannot overflow; the 000 format pads
                // the result to three places.
                int intNum = int.Parse(strStr);
                strTemp = intNum.ToString("000");
            }
            else
            {
                strTemp = "999";
            }
            strPropertyID = GetTypeID(kyokaID, "問題番号");
            if (strPropertyID != null)
            {
                retVal = ClsDB.PropertySave(kyokaID, mondaiID, strPropertyID, strTemp);
            }

            // 学年
            if (strKamoku == "M")
            {
                // Field 10 is saved as the grade first. The split of field 14 below saves its
                // first segment under the same type again, and because PropertySave updates an
                // existing row, that later value replaces this one whenever the first segment is
                // not empty.
                strRes = fields[10];
            }
            else
            {
                strRes = fields[10];
            }
            strPropertyID = GetTypeID(kyokaID, "学年");
            if (strPropertyID != null)
            {
                retVal = ClsDB.PropertySave(kyokaID, mondaiID, strPropertyID, strRes);
            }

            // 著作権
            if (strKamoku == "M")
            {
                strRes = ConvertItemValue("著作権", fields[11]);
            }
            else
            {
                strRes = ConvertItemValue("著作権", fields[11]);
            }
            if (strRes != null)
            {
                strRes = strRes.Substring(2);
            }
            strPropertyID = GetTypeID(kyokaID, "著作権");
            if (strPropertyID != null)
            {
                retVal = ClsDB.PropertySave(kyokaID, mondaiID, strPropertyID, strRes);
            }

            // 単元
            int cnt = 0;
            string[] elms;

            if (strKamoku == "M")
            {
                // Field 14 is the category path already used by ExcelQuestionSave, split on the
                // full-width ＞; a limit of -1 keeps every segment.
                elms = Microsoft.VisualBasic.Strings.Split(fields[14], "＞", -1, Microsoft.VisualBasic.CompareMethod.Text);
            }
            else
            {
                elms = Microsoft.VisualBasic.Strings.Split(fields[14], "＞", -1, Microsoft.VisualBasic.CompareMethod.Text);
            }

            // cnt numbers the segments from 1. Segments 1 to 4 are stored as the grade and three
            // nested levels, and any further segments are ignored. For M each level uses the type
            // name that non-M uses one level deeper, so segment 2 goes to the type that non-M
            // fills from segment 3.
            foreach (string s in elms)
            {
                cnt++;
                switch (cnt)
                {
                    case 1:
                        // 学年
                        strPropertyID = GetTypeID(kyokaID, "学年");
                        if (strPropertyID != null)
                        {
                            retVal = ClsDB.PropertySave(kyokaID, mondaiID, strPropertyID, s);
                        }
                        break;
                    case 2:
                        // 単元
                        {
                            string tanGen;
                            if (strKamoku == "M")
                            {
                                tanGen = "章名";
                            }
                            else
                            {
                                tanGen = "単元名";
                            }
                            strPropertyID = GetTypeID(kyokaID, tanGen);
                            if (strPropertyID != null)
                            {
                                retVal = ClsDB.PropertySave(kyokaID, mondaiID, strPropertyID, s);
                            }
                        }
                        break;
                    case 3:
                        // 章
                        {
                            string hangen;
                            if (strKamoku == "M")
                            {
                                hangen = "節名";
                            }
                            else
                            {
                                hangen = "章名";
                            }
                            strPropertyID = GetTypeID(kyokaID, hangen);
                            if (strPropertyID != null)
                            {
                                retVal = ClsDB.PropertySave(kyokaID, mondaiID, strPropertyID, s);
                            }
                        }
                        break;
                    case 4:
                        // 節
                        {
                            string setgen;
                            if (strKamoku == "M")
                            {
                                setgen = "項名";
                            }
                            else
                            {
                                setgen = "節名";
                            }
                            strPropertyID = GetTypeID(kyokaID, setgen);
                            if (strPropertyID != null)
                            {
                                retVal = ClsDB.PropertySave(kyokaID, mondaiID, strPropertyID, s);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            // 型
            if (strKamoku == "M")
            {
                // Fields 15, 16, 20, 21, 22 and 23 are stored as raw text under their types, so
                // the array needs at least 24 entries or indexing throws. Fields 1, 12, 13, 18 and
                // 19 are not read by this method.
                strRes = fields[15];
            }
            else
            {
                strRes = fields[15];
            }
            strPropertyID = GetTypeID(kyokaID, "型");
            if (strPropertyID != null)
            {
                retVal = ClsDB.PropertySave(kyokaID, mondaiID, strPropertyID, strRes);
            }

            // 備考
            if (strKamoku == "M")
            {
                strRes = fields[16];
            }
            else
            {
                strRes = fields[16];
            }
            strPropertyID = GetTypeID(kyokaID, "備考");
            if (strPropertyID != null)
            {
                retVal = ClsDB.PropertySave(kyokaID, mondaiID, strPropertyID, strRes);
            }

            // 難易度
            if (strKamoku == "M")
            {
                // Difficulty uses the same conversion and prefix stripping as the other coded
                // fields, and an unknown code stores nothing.
                strRes = ConvertItemValue("難易度", fields[17]);
            }
            else
            {
                strRes = ConvertItemValue("難易度", fields[17]);
            }
            if (strRes != null)
            {
                strRes = strRes.Substring(2);
            }
            strPropertyID = GetTypeID(kyokaID, "難易度");
            if (strPropertyID != null)
            {
                retVal = ClsDB.PropertySave(kyokaID, mondaiID, strPropertyID, strRes);
            }

            // 問題著作者
            if (strKamoku == "M")
            {
                strRes = fields[20];
            }
            else
            {
                strRes = fields[20];
            }
            strPropertyID = GetTypeID(kyokaID, "問題著作者");
            if (strPropertyID != null)
            {
                retVal = ClsDB.PropertySave(kyokaID, mondaiID, strPropertyID, strRes);
            }

            // 著作権備考
            if (strKamoku == "M")
            {
                strRes = fields[21];
            }
            else
            {
                strRes = fields[21];
            }
            strPropertyID = GetTypeID(kyokaID, "著作権備考");
            if (strPropertyID != null)
            {
                retVal = ClsDB.PropertySave(kyokaID, mondaiID, strPropertyID, strRes);
            }

            // データ入力者
            if (strKamoku == "M")
            {
                strRes = fields[22];
            }
            else
            {
                strRes = fields[22];
            }
            strPropertyID = GetTypeID(kyokaID, "データ入力者");
            if (strPropertyID != null)
            {
                retVal = ClsDB.PropertySave(kyokaID, mondaiID, strPropertyID, strRes);
            }

            // 図版・写真作成者
            if (strKamoku == "M")
            {
                strRes = fields[23];
            }
            else
            {
                strRes = fields[23];
            }
            strPropertyID = GetTypeID(kyokaID, "図版・写真作成者");
            if (strPropertyID != null)
            {
                retVal = ClsDB.PropertySave(kyokaID, mondaiID, strPropertyID, strRes);
            }

            return retVal;
        }

        /// <summary>
        /// Translates a coded symbol through the PropertyConv table of the shared configuration
        /// database, matching both the category name and the symbol. Returns null when no row
        /// matches or the query fails.
        /// </summary>
        private static string ConvertItemValue(string strBunrui, string strKigo)
        {
            string retVal = null;

            string connStr = GetConnectString();
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    DataSet ds = new DataSet("Propertys");
                    SqlCeDataAdapter da;
                    DataTable tblData = null;

                    cn.Open();

                    string strSql;
                    strSql = "SELECT * FROM PropertyConv Where bunrui = @BUNRUI and kigo = @KIGO";

                    da = new SqlCeDataAdapter(strSql, cn);
                    // Null arguments become empty strings, so the parameters always carry a value.
                    da.SelectCommand.Parameters.Add(new SqlCeParameter("@BUNRUI", strBunrui ?? ""));
                    da.SelectCommand.Parameters.Add(new SqlCeParameter("@KIGO", strKigo ?? ""));
                    da.Fill(ds, "Property");
                    tblData = ds.Tables["Property"];
                    if (tblData.Rows.Count > 0)
                    {
                        // Columns are read by position, the fifth and then the fourth, joined by a
                        // bar. With several matches only the first row returned is used. Callers
                        // take the part before the bar with Substring(0, 1) and the part after it
                        // with Substring(2).
                        retVal = tblData.Rows[0][4].ToString() + "|" + tblData.Rows[0][3].ToString();
                    }
                    else
                    {
                        retVal = null;
                    }
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                    retVal = null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Finds the id of a property type by its name in the subject database and returns it as a
        /// decimal string. Returns null when the name is unknown or the query fails, which callers
        /// treat as a type to skip.
        /// </summary>
        public static string GetTypeID(string kyokaID, string typename)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            string strRes = "";
            object retValue;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT id FROM property_types Where name = @NAME";

                    SqlCeCommand cmdGet = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                    prmCollection.Add(new SqlCeParameter("@NAME", typename));
                    foreach (SqlCeParameter prm in prmCollection)
                        cmdGet.Parameters.Add(prm);

                    retValue = cmdGet.ExecuteScalar();
                    // A missing row (null) and a NULL id (DBNull) both map to null.
                    if (retValue == System.DBNull.Value || retValue == null)
                    {
                        strRes = null;
                    }
                    else
                    {
                        int tmp = (int)retValue;
                        strRes = tmp.ToString();
                    }
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                    strRes = null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return strRes;
        }

        /// <summary>
        /// Upserts one property value keyed by question id and type id. A null or empty value
        /// returns 0 before any connection is opened, so it neither writes nor clears an existing
        /// value. Returns -1 only when a database error was shown.
        /// </summary>
        public static int PropertySave(string kyokaID, string mondaiID, string typeID, string property)
        {
            int retVal = 0;

            if (property == null || property == "")
                return 0;

            string connStr = GetConnectStringKyoka(kyokaID);

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    // The pair of question id and type id identifies a value. This count decides
                    // between insert and update, so writes through this method keep one row per
                    // pair.
                    string strSql = "SELECT Count(*) FROM property_values Where question_id = @QID and type_id = @TYPEID";

                    SqlCeCommand cmdCount = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollectionC = new List<SqlCeParameter>();
                    prmCollectionC.Add(new SqlCeParameter("@QID", mondaiID));
                    prmCollectionC.Add(new SqlCeParameter("@TYPEID", typeID));
                    foreach (SqlCeParameter prm in prmCollectionC)
                    {
                        cmdCount.Parameters.Add(prm);
                    }
                    int retValue = (int)cmdCount.ExecuteScalar();

                    // No existing value: insert with both timestamps. Otherwise only value and
                    // modified change.
                    if (retValue == 0)
                    {
                        strSql = @"INSERT INTO property_values (question_id, type_id, value, created, modified) 
                        VALUES (@QID, @TYPEID, @VALUE, @CREATED, @MODIFIED)";
                        SqlCeCommand cmdLoad = new SqlCeCommand(strSql, cn);
                        List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                        prmCollection.Add(new SqlCeParameter("@QID", mondaiID));
                        prmCollection.Add(new SqlCeParameter("@TYPEID", typeID));
                        prmCollection.Add(new SqlCeParameter("@VALUE", property));
                        prmCollection.Add(new SqlCeParameter("@CREATED", System.DateTime.Now));
                        prmCollection.Add(new SqlCeParameter("@MODIFIED", System.DateTime.Now));
                        foreach (SqlCeParameter prm in prmCollection)
                        {
                            cmdLoad.Parameters.Add(prm);
                        }
                        cmdLoad.ExecuteNonQuery();
                    }
                    else
                    {
                        strSql = @"UPDATE property_values  
                        SET value = @VALUE, modified = @MODIFIED
                        Where question_id = @QID and type_id = @TYPEID";
                        SqlCeCommand cmdLoad = new SqlCeCommand(strSql, cn);
                        List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                        prmCollection.Add(new SqlCeParameter("@QID", mondaiID));
                        prmCollection.Add(new SqlCeParameter("@TYPEID", typeID));
                        prmCollection.Add(new SqlCeParameter("@VALUE", property));
                        prmCollection.Add(new SqlCeParameter("@MODIFIED", System.DateTime.Now));
                        foreach (SqlCeParameter prm in prmCollection)
                        {
                            cmdLoad.Parameters.Add(prm);
                        }
                        cmdLoad.ExecuteNonQuery();
                    }
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                    retVal = -1;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Loads the category XML and walks it with SearchNode to find the node whose path of Text
        /// attributes equals category, storing that node's Tag attribute in strTag. Any exception,
        /// whether from a missing file, bad XML or the walk itself, is shown and leaves strTag as
        /// the caller set it.
        /// </summary>
        private static void GetCategoryTag(string xmlFile, string category)
        {
            try
            {
                // Xmlファイル読み込みおよびタグ収得
                XmlDocument doc = new XmlDocument();
                // With no resolver, external resources referenced by the XML, such as a DTD, are
                // not fetched while loading.
                doc.XmlResolver = null;
                // Load reads the file from the given path; a missing or malformed file throws and
                // is shown by the catch below.
                doc.Load(xmlFile);

                string instr = category;
                // Paths in the XML are compared with full-width ＞ separators, so ASCII > in the
                // input is converted first: a category written as a>b matches the path a＞b.
                instr = instr.Replace(">", "＞");
                SearchNode(doc.DocumentElement, "", instr);
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Depth-first search over element children. inText is the path of Text attributes down to
        /// inXmlNode, joined with ＞, and is empty at the document element. Each child's path is
        /// compared with inCategory: on a match its Tag goes to strTag and its subtree is not
        /// searched, otherwise the search descends into it. The loop does not stop after a match,
        /// so a later node with the same path overwrites strTag.
        /// </summary>
        private static void SearchNode(XmlNode inXmlNode, string inText, string inCategory)
        {
            XmlNode _node;
            XmlNodeList childNodes;
            string targetText;
            string traceName;

            if (inXmlNode.HasChildNodes)
            {
                childNodes = inXmlNode.ChildNodes;
                for (int i = 0; i <= childNodes.Count - 1; i++)
                {
                    _node = inXmlNode.ChildNodes[i];

                    // Every child is cast to XmlElement, so the file must contain only element
                    // children. A text or comment node makes the cast throw, which ends the walk
                    // in GetCategoryTag's catch.
                    traceName = ((XmlElement)_node).GetAttribute("Text");

                    // Children of the document element start the path without a separator:
                    // children A and B of the root give the paths A and B, and a child C of A
                    // gives A＞C.
                    if (inText == "")
                    {
                        targetText = traceName;
                    }
                    else
                    {
                        targetText = inText + "＞" + traceName;
                    }

                    // The match compares the whole path string exactly, including the full-width
                    // separators.
                    if (inCategory == targetText)
                    {
                        strTag = ((XmlElement)_node).GetAttribute("Tag");
                    }
                    else
                    {
                        SearchNode(_node, targetText, inCategory);
                    }
                }
            }
            else
            {
                // Reached for a node without children, which the loop above calls with a path that
                // already ends in this node's Text. The node's Text is appended once more before
                // comparing, so for a leaf C under A the path compared here is A＞C＞C.
                traceName = ((XmlElement)inXmlNode).GetAttribute("Text");
                targetText = inText + "＞" + traceName;

                if (inCategory == targetText)
                {
                    strTag = ((XmlElement)inXmlNode).GetAttribute("Tag");
                }
            }
        }

        /// <summary>
        /// Lists the property types with seq above 0, in seq order, with their display and input
        /// columns; types whose seq is 0, negative or NULL are left out. Returns null on a database
        /// error.
        /// </summary>
        public static DataTable GetDataSetPropatys(string kyokaID)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            DataSet ds = new DataSet("Propatys");
            SqlCeDataAdapter da;
            DataTable tblData = null;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    string strSql = "SELECT id, name, input_method, input_option, auth, memo, seq, regist, search, grid FROM property_types ";
                    strSql += " WHERE (seq > 0) ORDER BY seq";
                    da = new SqlCeDataAdapter(strSql, cn);
                    da.Fill(ds, "Propaty");
                    tblData = ds.Tables["Propaty"];
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return tblData;
        }

        /// <summary>
        /// Rebuilds GridTbl from scratch. It reads every property type, drops and recreates GridTbl
        /// with fixed question columns plus one nvarchar(300) column per type, named K followed by
        /// the type id, then copies every question and its property values into it. Returns 0 on
        /// success and -1 at the first shown database error, which can leave GridTbl partly filled.
        /// </summary>
        public static int MakeGridTbl(string kyokaID)
        {
            int retVal = 0;

            string connStr = GetConnectStringKyoka(kyokaID);
            DataSet ds = new DataSet("Propatys");
            SqlCeDataAdapter da;
            DataTable tblData = null;
            DataTable tblData2 = null;
            DataTable tblData3 = null;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    // Ordered by id, so the K columns are created in ascending type id order.
                    string strSql = "SELECT * FROM property_types ORDER BY id";
                    da = new SqlCeDataAdapter(strSql, cn);
                    da.Fill(ds, "Propaty");
                    tblData = ds.Tables["Propaty"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    return -1;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }

            // If reading the types failed the method has already returned, so tblData is filled at
            // this point.
            int cnt = tblData.Rows.Count;
            string strSqlText = "CREATE TABLE GridTbl (";
            strSqlText += "id int NOT NULL, ";
            strSqlText += "title nvarchar(100), ";
            strSqlText += "category_code nvarchar(100), ";
            strSqlText += "my_flg nvarchar(50), ";
            strSqlText += "filename nvarchar(200), ";
            strSqlText += "created datetime, ";
            strSqlText += "modified datetime, ";
            for (int i = 0; i < cnt; i++)
            {
                // Example: types 1001 and 1002 produce ... modified datetime, K1001 nvarchar(300)
                // , K1002 nvarchar(300) ) once the closing parenthesis is added; the comma goes
                // between type columns only, not after the last one.
                strSqlText += "K" + tblData.Rows[i]["id"].ToString() + " nvarchar(300) ";
                if (i < cnt - 1)
                {
                    strSqlText += ", ";
                }
            }
            strSqlText += ")";

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    // DROP TABLE fails when GridTbl does not exist yet, for example in a new
                    // database. That error is swallowed so the CREATE still runs.
                    try
                    {
                        SqlCeCommand cmdLoad = new SqlCeCommand("DROP TABLE GridTbl", cn);
                        cmdLoad.ExecuteNonQuery();
                    }
                    catch
                    {
                    }
                    // CREATE runs whether or not the drop succeeded; if GridTbl still exists, it
                    // fails and the method returns -1.
                    SqlCeCommand cmdLoad2 = new SqlCeCommand(strSqlText, cn);
                    cmdLoad2.ExecuteNonQuery();
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    return -1;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }

            DataSet ds2 = new DataSet("Propatys");
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    // All questions are copied, flagged or not; the uppdate column is neither read
                    // nor changed here.
                    string strSql = "SELECT * FROM questions ";
                    da = new SqlCeDataAdapter(strSql, cn);
                    da.Fill(ds2, "Question");
                    tblData2 = ds2.Tables["Question"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    return -1;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }

            }

            // Each question is copied with its own connections: one for reading its property
            // values and another for the insert.
            cnt = tblData2.Rows.Count;

            for (int i = 0; i < cnt; i++)
            {
                // The id is kept as text for the parameter that selects the property values.
                string strWhere = tblData2.Rows[i]["id"].ToString();

                using (SqlCeConnection cn = new SqlCeConnection(connStr))
                {
                    try
                    {
                        cn.Open();
                        // Property values of this question; each row becomes one K column in the
                        // insert when that column exists.
                        strSqlText = "SELECT * FROM property_values WHERE question_id = @QID";
                        SqlCeDataAdapter da3 = new SqlCeDataAdapter(strSqlText, cn);
                        da3.SelectCommand.Parameters.Add(new SqlCeParameter("@QID", strWhere));
                        DataSet ds3 = new DataSet();
                        da3.Fill(ds3, "Propertyv");
                        tblData3 = ds3.Tables["Propertyv"];

                        string stInslSql = "INSERT INTO GridTbl (id, title, category_code, my_flg, filename, created, modified";
                        List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                        int rowCt = tblData3.Rows.Count;
                        string tmpKomoku = "";
                        for (int j = 0; j < rowCt; j++)
                        {
                            // A value row adds its K column to the column list only if
                            // IsKomokuExistGridtbl finds that column in GridTbl, so values of
                            // types without a column are left out. Each check reads GridTbl
                            // through a new connection.
                            tmpKomoku = "K" + tblData3.Rows[j]["type_id"].ToString();
                            if (IsKomokuExistGridtbl(kyokaID, tmpKomoku)) {
                                stInslSql = stInslSql + ", " + tmpKomoku;
                            }
                        }

                        stInslSql += ") VALUES (";
                        // The id is written into the SQL text directly. created and modified are
                        // added as quoted text from the DataRow value's ToString, which uses the
                        // current culture's date format. The other question columns go in as
                        // parameters.
                        stInslSql += tblData2.Rows[i]["id"].ToString();
                        stInslSql += ", @TITLE, @CATEGORY, @MYFLG, @FILENAME";
                        prmCollection.Add(new SqlCeParameter("@TITLE", tblData2.Rows[i]["title"].ToString()));
                        prmCollection.Add(new SqlCeParameter("@CATEGORY", tblData2.Rows[i]["category_code"].ToString()));
                        prmCollection.Add(new SqlCeParameter("@MYFLG", tblData2.Rows[i]["my_flg"].ToString()));
                        prmCollection.Add(new SqlCeParameter("@FILENAME", tblData2.Rows[i]["filename"].ToString()));
                        stInslSql = stInslSql + ",'" + tblData2.Rows[i]["created"].ToString() + "'";
                        stInslSql = stInslSql + ",'" + tblData2.Rows[i]["modified"].ToString() + "'";

                        // Values are added in the same order and with the same existence test as
                        // the column list, so each @V parameter lines up with its column.
                        // Parameter names use the row index j, so skipped rows leave gaps: with
                        // rows 0 and 2 kept, the names are @V0 and @V2.
                        for (int j = 0; j < rowCt; j++)
                        {
                            if (IsKomokuExistGridtbl(kyokaID, "K" + tblData3.Rows[j]["type_id"].ToString()))
                            {
                                stInslSql = stInslSql + ", @V" + j;
                                prmCollection.Add(new SqlCeParameter("@V" + j, tblData3.Rows[j]["value"].ToString()));
                            }
                        }

                        stInslSql += ")";

                        // The insert runs on a separate connection while cn is still open. A
                        // failure returns -1 at once, and the remaining questions are not copied.
                        using (SqlCeConnection cnn = new SqlCeConnection(connStr))
                        {
                            try
                            {
                                cnn.Open();
                                SqlCeCommand cmdLoad = new SqlCeCommand(stInslSql, cnn);
                                foreach (SqlCeParameter prm in prmCollection)
                                {
                                    cmdLoad.Parameters.Add(prm);
                                }
                                cmdLoad.ExecuteNonQuery();
                                
                            }
                            catch (SqlCeException ex)
                            {
                                MessageBox.Show(ex.Message);
                                return -1;
                            }
                            finally
                            {
                                if (cnn != null)
                                    cnn.Close();
                            }
                        }
                    }
                    catch (SqlCeException ex)
                    {
                        MessageBox.Show(ex.Message);
                        return -1;
                    }
                    finally
                    {
                        if (cn != null)
                            cn.Close();
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Refreshes GridTbl for one question and for every question flagged uppdate = 1. Those
        /// rows are deleted, the flagged questions are copied in again with their current property
        /// values, and each copied question has its flag cleared. strQuestionID only widens the
        /// delete: a question that is not flagged loses its GridTbl row and is not copied back
        /// here.
        /// </summary>
        public static int UppdateGridTbl(string kyokaID, string strQuestionID)
        {
            int retVal = 0;

            string connStr = GetConnectStringKyoka(kyokaID);

            DataSet ds = new DataSet("Propatys");
            SqlCeDataAdapter da;
            DataTable tblData = null;
            DataTable tblData2 = null;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                cn.Open();

                // The delete runs inside a transaction that is committed at once, so on an error
                // it is rolled back as a whole.
                using (SqlCeTransaction tran = cn.BeginTransaction())
                {
                    try
                    {
                        // The subquery picks the questions flagged at the time of the delete; the
                        // later select reads the same flag.
                        string strSql2 = "DELETE FROM GridTbl WHERE id = @ID OR id IN (SELECT id FROM questions WHERE uppdate = 1)";
                        SqlCeCommand cmdLoad2 = new SqlCeCommand(strSql2, cn);
                        // A null id is sent as an empty string instead of a null parameter.
                        cmdLoad2.Parameters.Add(new SqlCeParameter("@ID", strQuestionID ?? ""));
                        cmdLoad2.ExecuteNonQuery();
                        tran.Commit();
                    }
                    catch (SqlCeException ex)
                    {
                        tran.Rollback();
                        MessageBox.Show(ex.Message);
                        return -1;
                    }
                    finally
                    {
                        if (cn != null)
                            cn.Close();
                    }
                }
            }

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    // Read after the delete, so the flagged questions copied are the ones flagged
                    // at this point.
                    string strSql = "SELECT * FROM questions WHERE uppdate = 1";
                    da = new SqlCeDataAdapter(strSql, cn);
                    da.Fill(ds, "Question");
                    tblData = ds.Tables["Question"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    return -1;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }

            }

            int cnt = tblData.Rows.Count;

            for (int i = 0; i < cnt; i++)
            {
                string strWhere = tblData.Rows[i]["id"].ToString();

                using (SqlCeConnection cn = new SqlCeConnection(connStr))
                {
                    cn.Open();
                    // A transaction is opened on cn for each question, but the insert and the flag
                    // reset below run on their own connections, cnn, so they are not part of it.
                    // Commit and rollback apply only to work done on cn.
                    using (SqlCeTransaction tran = cn.BeginTransaction())
                    {
                        try
                        {
                            string strSql = "SELECT * FROM property_values WHERE question_id = @QID";
                            SqlCeDataAdapter da2 = new SqlCeDataAdapter(strSql, cn);
                            da2.SelectCommand.Parameters.Add(new SqlCeParameter("@QID", strWhere));
                            DataSet ds2 = new DataSet();
                            da2.Fill(ds2, "Propertyv");
                            tblData2 = ds2.Tables["Propertyv"];

                            string stInslSql = "INSERT INTO GridTbl (id, title, category_code, my_flg, filename, created, modified";
                            List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                            int rowCt = tblData2.Rows.Count;
                            string tmpKomoku = "";
                            for (int j = 0; j < rowCt; j++)
                            {
                                tmpKomoku = "K" + tblData2.Rows[j]["type_id"].ToString();
                                if (IsKomokuExistGridtbl(kyokaID, tmpKomoku))
                                {
                                    stInslSql = stInslSql + ", " + tmpKomoku;
                                }
                            }

                            stInslSql += ") VALUES (";
                            stInslSql += tblData.Rows[i]["id"].ToString();
                            stInslSql += ", @TITLE, @CATEGORY, @MYFLG, @FILENAME";
                            prmCollection.Add(new SqlCeParameter("@TITLE", tblData.Rows[i]["title"].ToString()));
                            prmCollection.Add(new SqlCeParameter("@CATEGORY", tblData.Rows[i]["category_code"].ToString()));
                            prmCollection.Add(new SqlCeParameter("@MYFLG", tblData.Rows[i]["my_flg"].ToString()));
                            prmCollection.Add(new SqlCeParameter("@FILENAME", tblData.Rows[i]["filename"].ToString()));
                            stInslSql = stInslSql + ",'" + tblData.Rows[i]["created"].ToString() + "'";
                            stInslSql = stInslSql + ",'" + tblData.Rows[i]["modified"].ToString() + "'";

                            for (int j = 0; j < rowCt; j++)
                            {
                                if (IsKomokuExistGridtbl(kyokaID, "K" + tblData2.Rows[j]["type_id"].ToString()))
                                {
                                    stInslSql = stInslSql + ", @V" + j;
                                    prmCollection.Add(new SqlCeParameter("@V" + j, tblData2.Rows[j]["value"].ToString()));
                                }
                            }

                            stInslSql += ")";

                            using (SqlCeConnection cnn = new SqlCeConnection(connStr))
                            {
                                try
                                {
                                    cnn.Open();
                                    SqlCeCommand cmdLoad = new SqlCeCommand(stInslSql, cnn);
                                    foreach (SqlCeParameter prm in prmCollection)
                                    {
                                        cmdLoad.Parameters.Add(prm);
                                    }
                                    cmdLoad.ExecuteNonQuery();

                                }
                                catch (SqlCeException ex)
                                {
                                    MessageBox.Show(ex.Message);
                                    return -1;
                                }
                                finally
                                {
                                    if (cnn != null)
                                        cnn.Close();
                                }
                            }

                            // The flag is cleared only after the insert succeeded, one question at
                            // a time. If a later question fails, earlier ones keep their new rows
                            // and cleared flags, and the failing one stays flagged for the next
                            // run.
                            using (SqlCeConnection cnn = new SqlCeConnection(connStr))
                            {
                                try
                                {
                                    cnn.Open();
                                    // uppdate is set to NULL rather than 0, as in AddGridTbl; the
                                    // selects test uppdate = 1, so NULL no longer matches.
                                    strSql = "UPDATE questions SET uppdate = Null WHERE id = @ID";
                                    SqlCeCommand cmdLoad = new SqlCeCommand(strSql, cnn);
                                    cmdLoad.Parameters.Add(new SqlCeParameter("@ID", strWhere));
                                    cmdLoad.ExecuteNonQuery();
                                }
                                catch (SqlCeException ex)
                                {
                                    MessageBox.Show(ex.Message);
                                    return -1;
                                }
                                finally
                                {
                                    if (cnn != null)
                                        cnn.Close();
                                }
                            }

                            tran.Commit();
                        }
                        catch (SqlCeException ex)
                        {
                            tran.Rollback();
                            MessageBox.Show(ex.Message);
                            return -1;
                        }
                        finally
                        {
                            if (cn != null)
                                cn.Close();
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns the GridTbl row of one question as a table, empty when there is none. Returns
        /// null on a database error. A null id is sent as an empty string.
        /// </summary>
        public static DataTable GetDataSetGrid(string kyokaID, string mondaiID)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            DataSet ds = new DataSet("Grids");
            SqlCeDataAdapter da;
            DataTable tblData = null;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    string strSql = "SELECT * FROM GridTbl ";
                    strSql = strSql + " WHERE id = @ID";
                    da = new SqlCeDataAdapter(strSql, cn);
                    da.SelectCommand.Parameters.Add(new SqlCeParameter("@ID", mondaiID ?? ""));
                    da.Fill(ds, "Grid");
                    tblData = ds.Tables["Grid"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    return null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return tblData;
        }

        /// <summary>
        /// Lists prints ordered by title. A real printID returns just that row. The sentinel ment,
        /// or null, lists all prints outside the excluded category codes, and ment also keeps only
        /// rows carrying the imported my_flg marker.
        /// </summary>
        public static DataTable GetPrintDataSetGrid(string kyokaID, string printID)
        {
            string strMenu = "";
            // ment is turned into a null printID plus a flag, so the listing branch below runs and
            // no id parameter is added.
            if (printID == "ment")
            {
                strMenu = printID;
                printID = null;
            }
            string connStr = GetConnectStringKyoka(kyokaID);
            DataSet ds = new DataSet("Prints");
            SqlCeDataAdapter da;
            DataTable tblData = null;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    string strSql = "SELECT * FROM prints ";
                    if (printID != null)
                    {
                        strSql = strSql + " WHERE id = @ID";
                    }
                    else
                    {
                        // Math excludes only the category code 1 exactly. Other subjects exclude
                        // every code whose first character is 1, 2, 3 or 4, so 25 and 4x are left
                        // out while 5 stays. Rows with a NULL category_code fail both tests and
                        // are left out.
                        if (kyokaID == "Math")
                        {
                            strSql += " WHERE category_code != N'1'";
                        }
                        else
                        {
                            strSql += " WHERE SUBSTRING(category_code, 1, 1) NOT IN (N'1', N'2', N'3', N'4')";
                        }
                        if (strMenu == "ment")
                        {
                            // The imported marker is the my_flg text written by ExcelQuestionSave
                            // and ExcelPrintSave.
                            strSql += " AND my_flg = '収録データ'";
                        }
                    }
                    strSql += " ORDER by title";
                    da = new SqlCeDataAdapter(strSql, cn);
                    if (printID != null)
                    {
                        da.SelectCommand.Parameters.Add(new SqlCeParameter("@ID", printID));
                    }
                    da.Fill(ds, "Print");
                    tblData = ds.Tables["Print"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    return null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return tblData;
        }

        /// <summary>
        /// Lists prints whose directory_code equals the strTag argument, ordered by title. The
        /// parameter shadows the static strTag field, which this method does not touch.
        /// </summary>
        public static DataTable GetPrintDataSetTag(string kyokaID, string strTag)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            DataSet ds = new DataSet("Prints");
            SqlCeDataAdapter da;
            DataTable tblData = null;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    string strSql = "SELECT * FROM prints ";
                    strSql = strSql + " WHERE directory_code = @TAG";
                    strSql += " ORDER by title";
                    da = new SqlCeDataAdapter(strSql, cn);
                    da.SelectCommand.Parameters.Add(new SqlCeParameter("@TAG", strTag ?? ""));
                    da.Fill(ds, "Print");
                    tblData = ds.Tables["Print"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    return null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return tblData;
        }

        /// <summary>
        /// Returns the questions of one print in print_list sort order, joined with GridTbl for
        /// title, my_flg and the K1022 column. That column exists only if a property type with id
        /// 1022 was present when MakeGridTbl built GridTbl; otherwise the query fails and null is
        /// returned. Questions without a GridTbl row are dropped by the inner join.
        /// </summary>
        public static DataTable GetPrintDataSetArengGrid(string kyokaID, string printID)
        {
            string connStr = GetConnectStringKyoka(kyokaID);

            DataSet ds = new DataSet("Prints");
            SqlCeDataAdapter da;
            DataTable tblData = null;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    string strSql = "SELECT GridTbl.title, GridTbl.my_flg, GridTbl.K1022, print_list.question_id";
                    strSql += " FROM print_list INNER JOIN GridTbl ON print_list.question_id = GridTbl.id";
                    strSql = strSql + " WHERE print_list.print_id = @PID";
                    strSql += " ORDER BY print_list.sort";
                    da = new SqlCeDataAdapter(strSql, cn);
                    da.SelectCommand.Parameters.Add(new SqlCeParameter("@PID", printID ?? ""));
                    da.Fill(ds, "Print");
                    tblData = ds.Tables["Print"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    return null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return tblData;
        }

        /// <summary>
        /// Same print list in sort order, but joined with questions for the title, so it does not
        /// depend on GridTbl being current.
        /// </summary>
        public static DataTable GetPrintListData(string kyokaID, string printID)
        {
            DataSet ds = new DataSet("Prints");
            SqlCeDataAdapter da;
            DataTable tblData = null;

            string connStr = GetConnectStringKyoka(kyokaID);
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    string strSql = "SELECT print_list.question_id, questions.title";
                    strSql += " FROM print_list INNER JOIN questions ON print_list.question_id = questions.id";
                    strSql = strSql + " WHERE print_list.print_id = @PID";
                    strSql += " ORDER BY print_list.sort";
                    da = new SqlCeDataAdapter(strSql, cn);
                    da.SelectCommand.Parameters.Add(new SqlCeParameter("@PID", printID ?? ""));
                    da.Fill(ds, "Print");
                    tblData = ds.Tables["Print"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    return null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return tblData;
        }

        /// <summary>
        /// Counts the entries of one print in print_list. Returns 0 on a database error, the same
        /// as for an empty list.
        /// </summary>
        public static int GetPrintListCount(string kyokaID, string printID)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            int intCount;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT Count(*) FROM print_list ";
                    strSql += " WHERE print_id = @ID";

                    SqlCeCommand cmdCount = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                    prmCollection.Add(new SqlCeParameter("@ID", printID));
                    foreach (SqlCeParameter prm in prmCollection)
                        cmdCount.Parameters.Add(prm);

                    intCount = (int)cmdCount.ExecuteScalar();
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    return 0;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }

            return intCount;
        }

        /// <summary>
        /// Makes a subject current by updating the CurrentKyoka settings row: strDisp goes to
        /// contents, read back by GetKyoka, and strCode goes to value, read back by GetKyokaID.
        /// Empty arguments skip the update, while null ones do not. Since this is an UPDATE only,
        /// nothing is written when the row does not exist.
        /// </summary>
        public static void KyokaSave(string strDisp, string strCode)
        {
            if(strDisp == "" || strCode == "")
            {
                return;
            }

            string connStr = GetConnectString();
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "UPDATE settings SET contents = @DISPNAME, value = @CONTENT Where name = 'CurrentKyoka'";
                    SqlCeCommand cmdUpdate = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                    prmCollection.Add(new SqlCeParameter("@DISPNAME", strDisp));
                    prmCollection.Add(new SqlCeParameter("@CONTENT", strCode));
                    foreach (SqlCeParameter prm in prmCollection)
                    {
                        cmdUpdate.Parameters.Add(prm);
                    }
                    cmdUpdate.ExecuteNonQuery();
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
        }

        /// <summary>
        /// Deletes one row by id from the table named by strTabl, which is spliced into the
        /// statement text. strTabl must name a table of the subject database that has an id column,
        /// such as templates or names.
        /// </summary>
        public static void DeletTemplates_Names(string kyokaID, string strID, string strTabl)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "DELETE FROM ";
                    strSql += strTabl;
                    strSql += " Where id = @ID";
                    SqlCeCommand cmdDelete = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                    prmCollection.Add(new SqlCeParameter("@ID", strID));
                    foreach (SqlCeParameter prm in prmCollection)
                    {
                        cmdDelete.Parameters.Add(prm);
                    }
                    cmdDelete.ExecuteNonQuery();
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
        }

        /// <summary>
        /// Returns the path of a names row by id, with {root} expanded to the current root. Returns
        /// null when the row is missing, its path is NULL, or the query fails.
        /// </summary>
        public static string GetNamesPath(string kyokaID, string inID)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            object retValue;
            string strRes;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT path FROM names WHERE id = @ID";

                    SqlCeCommand cmdGet = new SqlCeCommand(strSql, cn);
                    cmdGet.Parameters.Add(new SqlCeParameter("@ID", inID ?? ""));

                    retValue = cmdGet.ExecuteScalar();
                    if (retValue == System.DBNull.Value)
                    {
                        strRes = null;
                    }
                    else
                    {
                        strRes = (string)retValue;
                    }
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    strRes = null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }

                // Expansion happens after the connection is closed. An empty stored path is
                // returned as an empty string without expansion.
                if (!string.IsNullOrEmpty(strRes))
                {
                    string strRoot = GetSysavelRoot();
                    strRes = strRes.Replace("{root}", strRoot);
                }
                return strRes;
            }
        }

        /// <summary>
        /// Like GetNamesPath, but looks up a templates row by title; with duplicate titles, the
        /// first row returned is used.
        /// </summary>
        public static string GetQTemplatePath(string kyokaID, string pintTemplate)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            object retValue;
            string strRes;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT path FROM templates WHERE title = @TITLE";
                    SqlCeCommand cmdGet = new SqlCeCommand(strSql, cn);
                    cmdGet.Parameters.Add(new SqlCeParameter("@TITLE", pintTemplate ?? ""));

                    retValue = cmdGet.ExecuteScalar();
                    if (retValue == System.DBNull.Value)
                    {
                        strRes = null;
                    }
                    else
                    {
                        strRes = (string)retValue;
                    }
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    strRes = null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }

                if (!string.IsNullOrEmpty(strRes))
                {
                    string strRoot = GetSysavelRoot();
                    strRes = strRes.Replace("{root}", strRoot);
                }
                return strRes;
            }
        }

        /// <summary>
        /// Path of a names row looked up by title instead of id, with {root} expanded.
        /// </summary>
        public static string GetQNameColumnPath(string kyokaID, string pintNameColumn)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            object retValue;
            string strRes;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT path FROM names WHERE title = @TITLE";
                    SqlCeCommand cmdGet = new SqlCeCommand(strSql, cn);
                    cmdGet.Parameters.Add(new SqlCeParameter("@TITLE", pintNameColumn ?? ""));

                    retValue = cmdGet.ExecuteScalar();
                    if (retValue == System.DBNull.Value)
                    {
                        strRes = null;
                    }
                    else
                    {
                        strRes = (string)retValue;
                    }
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    strRes = null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }

                if (!string.IsNullOrEmpty(strRes))
                {
                    string strRoot = GetSysavelRoot();
                    strRes = strRes.Replace("{root}", strRoot);
                }
                return strRes;
            }
        }

        /// <summary>
        /// Id of the names row with this title, or null. Database errors are not shown, only turned
        /// into null, so callers such as ExcelPrintSave cannot tell them apart from an unknown
        /// title.
        /// </summary>
        public static string GetPNamesID(string kyokaID, string printNameColumn)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            object retValue;
            string strRes;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT id FROM names WHERE title = @TITLE";
                    SqlCeCommand cmdGet = new SqlCeCommand(strSql, cn);
                    cmdGet.Parameters.Add(new SqlCeParameter("@TITLE", printNameColumn ?? ""));

                    retValue = cmdGet.ExecuteScalar();
                    if (retValue == System.DBNull.Value || retValue == null)
                    {
                        strRes = null;
                    }
                    else
                    {
                        int tmp = (int)retValue;
                        strRes = tmp.ToString();
                    }
                }
                catch (SqlCeException)
                {
                    strRes = null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }

                return strRes;
            }
        }

        /// <summary>
        /// Id of the templates row with this title, or null; errors are mapped to null without a
        /// message, as in GetPNamesID.
        /// </summary>
        public static string GetPTemplateID(string kyokaID, string printTemplate)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            object retValue;
            string strRes;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT id FROM templates WHERE title = @TITLE";
                    SqlCeCommand cmdGet = new SqlCeCommand(strSql, cn);
                    cmdGet.Parameters.Add(new SqlCeParameter("@TITLE", printTemplate ?? ""));

                    retValue = cmdGet.ExecuteScalar();
                    if (retValue == System.DBNull.Value || retValue == null)
                    {
                        strRes = null;
                    }
                    else
                    {
                        int tmp = (int)retValue;
                        strRes = tmp.ToString();
                    }
                }
                catch (SqlCeException)
                {
                    strRes = null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }

                return strRes;
            }
        }

        /// <summary>
        /// Appends one entry to print_list that links printID to questionID at position sort. No
        /// check for an existing pair is made, so the same pair can be added twice; the
        /// three-argument GetPrintListCount can test for it first.
        /// </summary>
        public static int WritePrintList(string kyokaID, string printID, string questionID, int sort)
        {
            int retVal = 0;

            string connStr = GetConnectStringKyoka(kyokaID);
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = @"INSERT INTO print_list (print_id, sort, question_id, created, modified) 
                    VALUES (@PID, @SORT, @QID, @CREATED, @MODIFIED)";
                    SqlCeCommand cmdLoad = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                    prmCollection.Add(new SqlCeParameter("@PID", printID));
                    prmCollection.Add(new SqlCeParameter("@SORT", sort));
                    prmCollection.Add(new SqlCeParameter("@QID", questionID));
                    prmCollection.Add(new SqlCeParameter("@CREATED", System.DateTime.Now));
                    prmCollection.Add(new SqlCeParameter("@MODIFIED", System.DateTime.Now));
                    foreach (SqlCeParameter prm in prmCollection)
                    {
                        cmdLoad.Parameters.Add(prm);
                    }
                    cmdLoad.ExecuteNonQuery();
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    retVal = -1;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Deletes only the prints row; its print_list entries remain until DeletePrintList is
        /// called with the same id.
        /// </summary>
        public static int DeletePrint(string kyokaID, string printID)
        {
            int retVal = 0;

            string connStr = GetConnectStringKyoka(kyokaID);
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = @"DELETE FROM prints  
                        WHERE id = @PID";

                    SqlCeCommand cmdUpdate = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                    prmCollection.Add(new SqlCeParameter("@PID", printID));
                    foreach (SqlCeParameter prm in prmCollection)
                    {
                        cmdUpdate.Parameters.Add(prm);
                    }
                    cmdUpdate.ExecuteNonQuery();
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    retVal = -1;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Removes every print_list entry of one print; the prints row itself is left to
        /// DeletePrint.
        /// </summary>
        public static int DeletePrintList(string kyokaID, string printID)
        {
            int retVal = 0;

            string connStr = GetConnectStringKyoka(kyokaID);
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = @"DELETE FROM print_list  
                        WHERE print_id = @PID";

                    SqlCeCommand cmdUpdate = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                    prmCollection.Add(new SqlCeParameter("@PID", printID));
                    foreach (SqlCeParameter prm in prmCollection)
                    {
                        cmdUpdate.Parameters.Add(prm);
                    }
                    cmdUpdate.ExecuteNonQuery();
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    retVal = -1;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Id of a print with this title as a string, or null when there is none or on any database
        /// error. With duplicate titles, the first row returned is used.
        /// </summary>
        public static string GetPrintIDFromTitle(string kyokaID, string printTitle)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            object retValue;
            string strRes;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT id FROM prints WHERE title = @TITLE";
                    SqlCeCommand cmdGet = new SqlCeCommand(strSql, cn);
                    cmdGet.Parameters.Add(new SqlCeParameter("@TITLE", printTitle ?? ""));

                    retValue = cmdGet.ExecuteScalar();
                    if (retValue == System.DBNull.Value || retValue == null)
                    {
                        strRes = null;
                    }
                    else
                    {
                        int tmp = (int)retValue;
                        strRes = tmp.ToString();
                    }

                }
                catch(SqlCeException)
                {
                    strRes = null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }

                return strRes;
            }
        }

        /// <summary>
        /// Moves a print to another directory code. An empty code or id returns -1 without touching
        /// the database, while null values pass this check.
        /// </summary>
        public static int UpdatePrintDirectoryCode(string strKyokaID, string strDirCode, string strID)
        {
            int retVal = 0;
            if (strDirCode == "" || strID == "")
            {
                return -1;
            }

            string connStr = GetConnectStringKyoka(strKyokaID);
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    string strSql = "UPDATE prints SET directory_code = @DCODE Where id = @ID";
                    SqlCeCommand cmdUpdate = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                    prmCollection.Add(new SqlCeParameter("@DCODE", strDirCode));
                    prmCollection.Add(new SqlCeParameter("@ID", strID ?? ""));
                    foreach (SqlCeParameter prm in prmCollection)
                    {
                        cmdUpdate.Parameters.Add(prm);
                    }
                    cmdUpdate.ExecuteNonQuery();
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    retVal = -1;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns the filename column of the print, not its title. Returns null when the print is
        /// missing or on a database error.
        /// </summary>
        public static string GetPrintTitleFromID(string kyokaID, string printID)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            object retValue;
            string strRes;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT filename FROM prints WHERE id = @ID";
                    SqlCeCommand cmdGet = new SqlCeCommand(strSql, cn);
                    cmdGet.Parameters.Add(new SqlCeParameter("@ID", printID ?? ""));

                    retValue = cmdGet.ExecuteScalar();
                    if (retValue == System.DBNull.Value || retValue == null)
                    {
                        strRes = null;
                    }
                    else
                    {
                        strRes = retValue.ToString();
                    }
                }
                catch (SqlCeException)
                {
                    strRes = null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }

                return strRes;
            }
        }

        /// <summary>
        /// Category code of a print as text, or null; errors are not shown.
        /// </summary>
        public static string GetPrintCategoryCodeFromID(string kyokaID, string printID)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            object retValue;
            string strRes;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT category_code FROM prints WHERE id = @ID";
                    SqlCeCommand cmdGet = new SqlCeCommand(strSql, cn);
                    cmdGet.Parameters.Add(new SqlCeParameter("@ID", printID ?? ""));

                    retValue = cmdGet.ExecuteScalar();
                    if (retValue == System.DBNull.Value || retValue == null)
                    {
                        strRes = null;
                    }
                    else
                    {
                        strRes = retValue.ToString();
                    }
                }
                catch (SqlCeException)
                {
                    strRes = null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }

                return strRes;
            }
        }

        /// <summary>
        /// Returns the filename of a print that already uses this title, or null when the title is
        /// free; a non-null result means the title is taken.
        /// </summary>
        public static string IsPrintTitleDuplicat(string kyokaID, string printTitle)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            object retValue;
            string strRes;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT filename FROM prints WHERE title = @TITLE";
                    SqlCeCommand cmdGet = new SqlCeCommand(strSql, cn);
                    cmdGet.Parameters.Add(new SqlCeParameter("@TITLE", printTitle ?? ""));

                    retValue = cmdGet.ExecuteScalar();
                    if (retValue == System.DBNull.Value || retValue == null)
                    {
                        strRes = null;
                    }
                    else
                    {
                        strRes = (string)retValue;
                    }

                }
                catch (SqlCeException)
                {
                    strRes = null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }

                return strRes;
            }
        }

        /// <summary>
        /// True when at least one print_list entry refers to the question. False when none does,
        /// and also when the query fails, so an error looks the same as an unused question.
        /// </summary>
        public static bool IsQuestionUsedInPrints(string kyokaID, string QuestionID)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            object retValue;
            int tmp;
            bool rtn = false;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT Count(*) FROM print_list WHERE question_id = @QID";
                    SqlCeCommand cmdGet = new SqlCeCommand(strSql, cn);
                    cmdGet.Parameters.Add(new SqlCeParameter("@QID", QuestionID ?? ""));

                    retValue = cmdGet.ExecuteScalar();
                    if (retValue == System.DBNull.Value || retValue == null)
                    {
                        rtn = false;
                    }
                    else
                    {
                        tmp = (int)retValue; // Count
                        if (tmp > 0)
                        {
                            rtn = true;
                        }
                        else
                        {
                            rtn = false;
                        }
                    }

                }
                catch (SqlCeException)
                {
                    rtn = false;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }

                return rtn;
            }

        }

        /// <summary>
        /// Filename of a question with this title, or null when the title is free or the query
        /// fails.
        /// </summary>
        public static string IsQuestionTitleDuplicat(string kyokaID, string strTitle)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            object retValue;
            string strRes;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT filename FROM questions WHERE title = @TITLE";
                    SqlCeCommand cmdGet = new SqlCeCommand(strSql, cn);
                    cmdGet.Parameters.Add(new SqlCeParameter("@TITLE", strTitle ?? ""));

                    retValue = cmdGet.ExecuteScalar();
                    if (retValue == System.DBNull.Value || retValue == null)
                    {
                        strRes = null;
                    }
                    else
                    {
                        strRes = (string)retValue;
                    }

                }
                catch (SqlCeException)
                {
                    strRes = null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }

                return strRes;
            }
        }

        /// <summary>
        /// Id of a question with this title as a string, or null when none exists or on a database
        /// error.
        /// </summary>
        public static string GetQuestionIDFromTitle(string kyokaID, string questionTitle)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            object retValue;
            string strRes;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT id FROM questions WHERE title = @TITLE";
                    SqlCeCommand cmdGet = new SqlCeCommand(strSql, cn);
                    cmdGet.Parameters.Add(new SqlCeParameter("@TITLE", questionTitle ?? ""));

                    retValue = cmdGet.ExecuteScalar();
                    if (retValue == System.DBNull.Value || retValue == null)
                    {
                        strRes = null;
                    }
                    else
                    {
                        int tmp = (int)retValue;
                        strRes = tmp.ToString();
                    }

                }
                catch (SqlCeException)
                {
                    strRes = null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }

                return strRes;
            }
        }

        /// <summary>
        /// Deletes only the questions row. Its property values and GridTbl row are removed by
        /// DeleteQuestionList, and print_list entries are not touched here.
        /// </summary>
        public static int DeleteQuestion(string kyokaID, string QuestionID)
        {
            int retVal = 0;

            string connStr = GetConnectStringKyoka(kyokaID);
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = @"DELETE FROM questions  
                        WHERE id = @PID";

                    SqlCeCommand cmdUpdate = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                    prmCollection.Add(new SqlCeParameter("@PID", QuestionID));
                    foreach (SqlCeParameter prm in prmCollection)
                    {
                        cmdUpdate.Parameters.Add(prm);
                    }
                    cmdUpdate.ExecuteNonQuery();
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    retVal = -1;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return retVal;
        }

        /// <summary>
        /// Deletes the question's GridTbl row and then its property values on one connection,
        /// without a transaction. If the second delete fails, the first has already taken effect
        /// and -1 is returned.
        /// </summary>
        public static int DeleteQuestionList(string kyokaID, string QuestionID)
        {
            int retVal = 0;

            string connStr = GetConnectStringKyoka(kyokaID);
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = @"DELETE FROM GridTbl  
                        WHERE id = @PID";

                    SqlCeCommand cmdUpdate = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                    prmCollection.Add(new SqlCeParameter("@PID", QuestionID));
                    foreach (SqlCeParameter prm in prmCollection)
                    {
                        cmdUpdate.Parameters.Add(prm);
                    }
                    cmdUpdate.ExecuteNonQuery();

                    strSql = @"DELETE FROM property_values  
                        WHERE question_id = @PID";

                    SqlCeCommand cmdUpdate2 = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollection2 = new List<SqlCeParameter>();
                    prmCollection2.Add(new SqlCeParameter("@PID", QuestionID));
                    foreach (SqlCeParameter prm in prmCollection2)
                    {
                        cmdUpdate2.Parameters.Add(prm);
                    }
                    cmdUpdate2.ExecuteNonQuery();
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    retVal = -1;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return retVal;
        }

        /// <summary>
        /// True only when the question's my_flg equals the marker マイデータ. Rows written by
        /// ExcelQuestionSave carry a different marker, and a NULL flag or a database error gives
        /// false.
        /// </summary>
        public static bool IsMyMondai(string kyokaID, string mondaiID)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            // The initial value is not the marker, so a failed query leaves it in place and yields
            // false.
            string strMy = "10001";
            object retValue;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT my_flg FROM questions Where ID = @ID";

                    SqlCeCommand cmdCount = new SqlCeCommand(strSql, cn);
                    cmdCount.Parameters.Add(new SqlCeParameter("@ID", mondaiID ?? ""));
                    retValue = cmdCount.ExecuteScalar();
                    if (retValue == System.DBNull.Value)
                    {
                        strMy = "";
                    }
                    else
                    {
                        strMy = retValue.ToString();
                    }
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                     if (cn != null)
                         cn.Close();
                }
            }

            if (strMy == "マイデータ")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Print counterpart of IsMyMondai: true only when my_flg equals the marker マイデータ.
        /// </summary>
        public static bool IsMyPrint(string kyokaID, string printID)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            string strMy = "";
            object retValue;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT my_flg FROM prints Where ID = @ID";

                    SqlCeCommand cmdCount = new SqlCeCommand(strSql, cn);
                    cmdCount.Parameters.Add(new SqlCeParameter("@ID", printID ?? ""));
                    retValue = cmdCount.ExecuteScalar();
                    if (retValue == System.DBNull.Value)
                    {
                        strMy = "";
                    }
                    else
                    {
                        strMy = retValue.ToString();
                    }
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }

            if (strMy == "マイデータ")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the letter of an optical drive, or null when there is none. With several such
        /// drives, the last one in GetLogicalDrives order wins, since the loop does not stop at the
        /// first.
        /// </summary>
        public static string GetDrive()
        {
            string strRes = null;

            string[] strDrvList = System.Environment.GetLogicalDrives();

            foreach (string strDrv in strDrvList)
            {
                // Only the letter is passed, which DriveInfo accepts as a drive name.
                System.IO.DriveInfo dinfo = new System.IO.DriveInfo(strDrv.Substring(0, 1));

                if (dinfo.DriveType == System.IO.DriveType.CDRom)
                {
                    strRes = strDrv.Substring(0, 1);
                }
            }

            return strRes;
        }

        /// <summary>
        /// Tells whether GridTbl has a column with the given name, such as K1001. The rows are read
        /// only to get the table schema: Fill creates the columns even when no row matches, so an
        /// empty result still answers by column name. On a database error, for example when GridTbl
        /// does not exist, a message is shown and the result is false.
        /// </summary>
        public static bool IsKomokuExistGridtbl(string kyokaID, string komokuMei)
        {
            bool isExist = false;

            string connStr = GetConnectStringKyoka(kyokaID);
            DataSet ds = new DataSet("gridtbls");
            SqlCeDataAdapter da;
            DataTable tblData = null;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    // The id filter only limits how many rows are loaded; the answer depends on
                    // the columns, not on which rows come back.
                    string strSql = "Select * FROM GridTbl WHERE (id < 10100)";
                    da = new SqlCeDataAdapter(strSql, cn);
                    da.Fill(ds, "gridtbl");
                    tblData = ds.Tables["gridtbl"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    isExist = false;
                }
                finally
                {
                    if (cn != null)
                    {
                        cn.Close();
                    }
                }
            }

            // With rows, Contains tests the column name; without rows, the loop compares names one
            // by one. Both paths give true when a column with that name exists.
            if (tblData != null && tblData.Rows.Count > 0 && tblData.Columns.Contains(komokuMei))
            {
                return true;
            }
            else
            {
                if (tblData != null)
                {
                    if (tblData.Rows.Count == 0)
                    {
                        foreach (DataColumn column in tblData.Columns)
                        {
                            if (komokuMei == column.ColumnName)
                            {
                                isExist = true;
                            }
                        }
                    }
                }
                return isExist;
            }
        }

        /// <summary>
        /// Lists the series rows of one school that are marked installed, ordered by sort;
        /// SetSeriesBunrui sets that mark during property import.
        /// </summary>
        public static DataTable GetDataSetSeriesPropaty(string kyokaID, string swScholl)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            DataSet ds = new DataSet("Propatys");
            SqlCeDataAdapter da;
            DataTable tblData = null;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    string strSql = "SELECT * FROM series ";
                    strSql = strSql + " WHERE school = @SCHOOL";
                    strSql += " AND instal = 1";
                    strSql += " ORDER BY sort";
                    da = new SqlCeDataAdapter(strSql, cn);
                    da.SelectCommand.Parameters.Add(new SqlCeParameter("@SCHOOL", swScholl ?? ""));
                    da.Fill(ds, "Propaty");
                    tblData = ds.Tables["Propaty"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return tblData;
        }

        /// <summary>
        /// Incremental counterpart of MakeGridTbl. It deletes the GridTbl rows of every question
        /// flagged uppdate = 1, copies those questions and their property values in again, and
        /// clears the flag on all flagged questions only after every copy succeeded. If a copy
        /// fails it returns -1 before the reset, so all flagged questions stay flagged and the next
        /// call deletes and copies them again.
        /// </summary>
        public static int AddGridTbl(string kyokaID)
        {
            int retVal = 0;
            int cnt = 0;

            string connStr = GetConnectStringKyoka(kyokaID);
            DataSet ds = new DataSet("Propatys");
            SqlCeDataAdapter da;
            DataTable tblData1 = null;
            DataTable tblData3 = null;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                // cn.Open is outside the try, so a failure to open reaches the caller as an
                // exception instead of being shown.
                cn.Open();

                try
                {
                    // Only rows of flagged questions are removed; other GridTbl rows stay as they
                    // are.
                    string strSql = "DELETE FROM GridTbl WHERE id IN (SELECT id FROM questions WHERE uppdate = 1)";
                    SqlCeCommand cmdLoad2 = new SqlCeCommand(strSql, cn);
                    cmdLoad2.ExecuteNonQuery();
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    return -1;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    // The flagged set read here is the one copied below; ExcelQuestionSave sets
                    // the flag on every insert and update.
                    string strSql = "SELECT * FROM questions Where uppdate = 1";
                    da = new SqlCeDataAdapter(strSql, cn);
                    da.Fill(ds, "Question");
                    tblData1 = ds.Tables["Question"];
                }

                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    return -1;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }

            }

            cnt = tblData1.Rows.Count;

            for (int i = 0; i < cnt; i++)
            {
                string strWhere = tblData1.Rows[i]["id"].ToString();

                using (SqlCeConnection cn = new SqlCeConnection(connStr))
                {
                    try
                    {
                        cn.Open();
                        string strSql = "SELECT * FROM property_values WHERE question_id = @QID";
                        SqlCeDataAdapter da3 = new SqlCeDataAdapter(strSql, cn);
                        da3.SelectCommand.Parameters.Add(new SqlCeParameter("@QID", strWhere));
                        DataSet ds3 = new DataSet();
                        da3.Fill(ds3, "Propertyv");
                        tblData3 = ds3.Tables["Propertyv"];

                        string stInslSql = "INSERT INTO GridTbl (id, title, category_code, my_flg, filename, created, modified";
                        List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                        int rowCt = tblData3.Rows.Count;
                        string tmpKomoku = "";
                        for (int j = 0; j < rowCt; j++)
                        {
                            // Same column-list and @V parameter scheme as MakeGridTbl: only values
                            // whose K column exists in GridTbl are inserted, and parameter names
                            // follow the row index.
                            tmpKomoku = "K" + tblData3.Rows[j]["type_id"].ToString();
                            if (IsKomokuExistGridtbl(kyokaID, tmpKomoku))
                            {
                                stInslSql = stInslSql + ", " + tmpKomoku;
                            }
                        }

                        stInslSql += ") VALUES (";
                        stInslSql += tblData1.Rows[i]["id"].ToString();
                        stInslSql += ", @TITLE, @CATEGORY, @MYFLG, @FILENAME";
                        prmCollection.Add(new SqlCeParameter("@TITLE", tblData1.Rows[i]["title"].ToString()));
                        prmCollection.Add(new SqlCeParameter("@CATEGORY", tblData1.Rows[i]["category_code"].ToString()));
                        prmCollection.Add(new SqlCeParameter("@MYFLG", tblData1.Rows[i]["my_flg"].ToString()));
                        prmCollection.Add(new SqlCeParameter("@FILENAME", tblData1.Rows[i]["filename"].ToString()));
                        stInslSql = stInslSql + ",'" + tblData1.Rows[i]["created"].ToString() + "'";
                        stInslSql = stInslSql + ",'" + tblData1.Rows[i]["modified"].ToString() + "'";

                        for (int j = 0; j < rowCt; j++)
                        {
                            if (IsKomokuExistGridtbl(kyokaID, "K" + tblData3.Rows[j]["type_id"].ToString()))
                            {
                                stInslSql = stInslSql + ", @V" + j;
                                prmCollection.Add(new SqlCeParameter("@V" + j, tblData3.Rows[j]["value"].ToString()));
                            }
                        }

                        stInslSql += ")";

                        using (SqlCeConnection cnn = new SqlCeConnection(connStr))
                        {
                            try
                            {
                                cnn.Open();
                                SqlCeCommand cmdLoad = new SqlCeCommand(stInslSql, cnn);
                                foreach (SqlCeParameter prm in prmCollection)
                                {
                                    cmdLoad.Parameters.Add(prm);
                                }
                                cmdLoad.ExecuteNonQuery();

                            }
                            catch (SqlCeException ex)
                            {
                                MessageBox.Show(ex.Message);
                                // Returning here skips the final flag reset, so questions already
                                // copied in this run also stay flagged.
                                return -1;
                            }
                            finally
                            {
                                if (cnn != null)
                                    cnn.Close();
                            }
                        }
                    }
                    catch (SqlCeException ex)
                    {
                        MessageBox.Show(ex.Message);
                        return -1;
                    }
                    finally
                    {
                        if (cn != null)
                            cn.Close();
                    }

                }
            }

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    // Clears the flag with one statement on every row still flagged. uppdate
                    // becomes NULL, which the = 1 tests no longer match.
                    string strSql = "UPDATE questions SET uppdate = Null WHERE uppdate =1";
                    SqlCeCommand cmdLoad = new SqlCeCommand(strSql, cn);
                    cmdLoad.ExecuteNonQuery();
                }

                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    return -1;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }

            }

            return retVal;
        }

        /// <summary>
        /// Empties five data tables of the database file at the given path, which is used directly
        /// as the data source instead of being built from kyokaID. The deletes run as separate
        /// statements without a transaction, and an error stops the sequence: earlier tables stay
        /// empty and later ones keep their rows.
        /// </summary>
        public static void DeleteTables(string dbFileneme)
        {
            string connStr = "Data Source=" + dbFileneme + ";Password=;Persist Security Info=False";

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    // Order: GridTbl, property_values, questions, print_list, then prints.
                    string inslSql = "delete from GridTbl";
                    SqlCeCommand cmdLoad = new SqlCeCommand(inslSql, cn);
                    cmdLoad.ExecuteNonQuery();


                    string inslSql2 = "delete from property_values";
                    SqlCeCommand cmdLoad2 = new SqlCeCommand(inslSql2, cn);
                    cmdLoad2.ExecuteNonQuery();

                    string inslSql3 = "delete from questions";
                    SqlCeCommand cmdLoad3 = new SqlCeCommand(inslSql3, cn);
                    cmdLoad3.ExecuteNonQuery();

                    string inslSql4 = "delete from print_list";
                    SqlCeCommand cmdLoad4 = new SqlCeCommand(inslSql4, cn);
                    cmdLoad4.ExecuteNonQuery();

                    string inslSql5 = "delete from prints";
                    SqlCeCommand cmdLoad5 = new SqlCeCommand(inslSql5, cn);
                    cmdLoad5.ExecuteNonQuery();
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
        }

        /// <summary>
        /// The questions row with this id as a table; empty when there is none, null on a database
        /// error.
        /// </summary>
        public static DataTable GetDataSetQuestions(string kyokaID, string mondaiID)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            DataSet ds = new DataSet("Grids");
            SqlCeDataAdapter da;
            DataTable tblData = null;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    string strSql = "SELECT * FROM questions ";
                    strSql = strSql + " WHERE id = @ID";
                    da = new SqlCeDataAdapter(strSql, cn);
                    da.SelectCommand.Parameters.Add(new SqlCeParameter("@ID", mondaiID ?? ""));
                    da.Fill(ds, "Grid");
                    tblData = ds.Tables["Grid"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    return null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return tblData;
        }

        /// <summary>
        /// All property_values rows of one question; empty when it has none, null on a database
        /// error.
        /// </summary>
        public static DataTable GetDataSetProperty(string kyokaID, string mondaiID)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            DataSet ds = new DataSet("Grids");
            SqlCeDataAdapter da;
            DataTable tblData = null;

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    string strSql = "SELECT * FROM property_values ";
                    strSql = strSql + " WHERE question_id = @QID";
                    da = new SqlCeDataAdapter(strSql, cn);
                    da.SelectCommand.Parameters.Add(new SqlCeParameter("@QID", mondaiID ?? ""));
                    da.Fill(ds, "Grid");
                    tblData = ds.Tables["Grid"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    return null;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return tblData;
        }

        /// <summary>
        /// Overwrites input_option of the property type with id 1005 with the given text; a null
        /// value is stored as an empty string.
        /// </summary>
        public static void UpdateSashibunrui(string kyokaID, string mojiretu)
        {
            string connStr = GetConnectStringKyoka(kyokaID);

            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    string strSql = "UPDATE property_types SET input_option = @OPTION WHERE id = 1005";
                    SqlCeCommand cmdLoad = new SqlCeCommand(strSql, cn);
                    cmdLoad.Parameters.Add(new SqlCeParameter("@OPTION", mojiretu ?? ""));
                    cmdLoad.ExecuteNonQuery();
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
        }

        /// <summary>
        /// Stamps the question's modified time in GridTbl and in questions; empty arguments return
        /// without writing. Each statement takes its own DateTime.Now, so the two stored times can
        /// differ by the time between the calls.
        /// </summary>
        public static void KoshinbiUpdate(string strKyokaID, string strQuestionID)
        {
            if (strKyokaID == "" || strQuestionID == "")
            {
                return;
            }

            string connStr = GetConnectStringKyoka(strKyokaID);
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "UPDATE GridTbl SET modified = @MODIFI Where id = @ID";
                    SqlCeCommand cmdLoad = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollection = new List<SqlCeParameter>();
                    prmCollection.Add(new SqlCeParameter("@MODIFI", System.DateTime.Now));
                    prmCollection.Add(new SqlCeParameter("@ID", strQuestionID));
                    foreach (SqlCeParameter prm in prmCollection)
                    {
                        cmdLoad.Parameters.Add(prm);
                    }
                    cmdLoad.ExecuteNonQuery();

                    // The second update runs even if GridTbl had no row for the id; if the first
                    // statement throws, this one is skipped.
                    strSql = "UPDATE questions SET modified = @MODIFI Where id = @ID";
                    SqlCeCommand cmdLoad2 = new SqlCeCommand(strSql, cn);
                    List<SqlCeParameter> prmCollection2 = new List<SqlCeParameter>();
                    prmCollection2.Add(new SqlCeParameter("@MODIFI", System.DateTime.Now));
                    prmCollection2.Add(new SqlCeParameter("@ID", strQuestionID));
                    foreach (SqlCeParameter prm in prmCollection2)
                    {
                        cmdLoad2.Parameters.Add(prm);
                    }
                    cmdLoad2.ExecuteNonQuery();

                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
        }

        /// <summary>
        /// Reads GridTbl rows with ids above 200000 from the database named by a full connection
        /// string, so any database file can be read. Those ids start at 200001, the band
        /// GetMondaiID2 uses when myFlag is not 1. Returns null on a database error.
        /// </summary>
        public static DataTable GetGridTableMydata(string strConn)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter da;
            DataTable tblData = null;

            string connStr = strConn;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    string strSql = "SELECT * FROM GridTbl WHERE (id > 200000)";
                    da = new SqlCeDataAdapter(strSql, cn);
                    da.Fill(ds, "Text");
                    tblData = ds.Tables["Text"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return tblData;
        }

        /// <summary>
        /// Same upper-band filter applied to questions.
        /// </summary>
        public static DataTable GetMondaiMydata(string strConn)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter da;
            DataTable tblData = null;

            string connStr = strConn;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    string strSql = "SELECT * FROM questions WHERE (id > 200000)";
                    da = new SqlCeDataAdapter(strSql, cn);
                    da.Fill(ds, "Text");
                    tblData = ds.Tables["Text"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return tblData;
        }

        /// <summary>
        /// property_values rows whose question_id lies in the upper band.
        /// </summary>
        public static DataTable GetPropertyMydata(string strConn)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter da;
            DataTable tblData = null;

            string connStr = strConn;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    string strSql = "SELECT * FROM property_values WHERE (question_id > 200000)";
                    da = new SqlCeDataAdapter(strSql, cn);
                    da.Fill(ds, "Text");
                    tblData = ds.Tables["Text"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return tblData;
        }

        /// <summary>
        /// prints rows in the upper band, which GetPrintID2 fills when myFlag is not 1.
        /// </summary>
        public static DataTable GetPrintsMydata(string strConn)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter da;
            DataTable tblData = null;

            string connStr = strConn;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    string strSql = "SELECT * FROM prints WHERE (id > 200000)";
                    da = new SqlCeDataAdapter(strSql, cn);
                    da.Fill(ds, "Text");
                    tblData = ds.Tables["Text"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return tblData;
        }

        /// <summary>
        /// print_list entries whose print_id lies in the upper band.
        /// </summary>
        public static DataTable GetPrintListMydata(string strConn)
        {
            DataSet ds = new DataSet("Update");
            SqlCeDataAdapter da;
            DataTable tblData = null;

            string connStr = strConn;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();
                    string strSql = "SELECT * FROM print_list WHERE (print_id > 200000)";
                    da = new SqlCeDataAdapter(strSql, cn);
                    da.Fill(ds, "Text");
                    tblData = ds.Tables["Text"];
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return tblData;
        }

        /// <summary>
        /// Number of questions rows with this id, 0 or 1 when ids are unique. Returns 0 on a
        /// database error as well.
        /// </summary>
        public static int GetQuestionsCount(string kyokaID, string mondaiID)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            object retValue;
            int intCount = 0;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT Count(*) FROM questions ";
                    strSql = strSql + " WHERE id = @ID";

                    SqlCeCommand cmdCount = new SqlCeCommand(strSql, cn);
                    cmdCount.Parameters.Add(new SqlCeParameter("@ID", mondaiID ?? ""));
                    retValue = cmdCount.ExecuteScalar();
                    if (retValue == System.DBNull.Value)
                    {
                        intCount = 0;
                    }
                    else
                    {
                        intCount = (int)retValue;
                    }
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    return 0;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return intCount;
        }

        /// <summary>
        /// Number of GridTbl rows with this id; a database error also gives 0, the same as a
        /// missing row.
        /// </summary>
        public static int GetGridTblCount(string kyokaID, string mondaiID)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            object retValue;
            int intCount = 0;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT Count(*) FROM GridTbl ";
                    strSql = strSql + " WHERE id = @ID";

                    SqlCeCommand cmdCount = new SqlCeCommand(strSql, cn);
                    cmdCount.Parameters.Add(new SqlCeParameter("@ID", mondaiID ?? ""));
                    retValue = cmdCount.ExecuteScalar();
                    if (retValue == System.DBNull.Value)
                    {
                        intCount = 0;
                    }
                    else
                    {
                        intCount = (int)retValue;
                    }
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    return 0;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return intCount;
        }

        /// <summary>
        /// Number of prints rows with this id; 0 on a database error.
        /// </summary>
        public static int GetPrintsCount(string kyokaID, string printID)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            object retValue;
            int intCount = 0;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT Count(*) FROM prints ";
                    strSql = strSql + " WHERE id = @ID";

                    SqlCeCommand cmdCount = new SqlCeCommand(strSql, cn);
                    cmdCount.Parameters.Add(new SqlCeParameter("@ID", printID ?? ""));
                    retValue = cmdCount.ExecuteScalar();
                    if (retValue == System.DBNull.Value)
                    {
                        intCount = 0;
                    }
                    else
                    {
                        intCount = (int)retValue;
                    }
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    return 0;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return intCount;
        }

        /// <summary>
        /// Number of values stored for one question and property type; for pairs written through
        /// PropertySave this is 0 or 1.
        /// </summary>
        public static int GetPropertyCount(string kyokaID, string mondaiID, string typeID)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            int rtn = 0;
            object retValue;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT Count(*) FROM property_values";
                    strSql = strSql + " WHERE question_id = @QID";
                    strSql = strSql + " AND type_id = @TYPEID";

                    SqlCeCommand cmdCount = new SqlCeCommand(strSql, cn);
                    cmdCount.Parameters.Add(new SqlCeParameter("@QID", mondaiID ?? ""));
                    cmdCount.Parameters.Add(new SqlCeParameter("@TYPEID", typeID ?? ""));
                    retValue = cmdCount.ExecuteScalar();
                    if (retValue == System.DBNull.Value)
                    {
                        rtn = 0;
                    }
                    else
                    {
                        rtn = (int)retValue;
                    }
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    return 0;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return rtn;
        }

        /// <summary>
        /// Overload that adds a question id: counts the entries linking this print to this
        /// question, a check that WritePrintList does not make itself.
        /// </summary>
        public static int GetPrintListCount(string kyokaID, string printID, string mondaiID)
        {
            string connStr = GetConnectStringKyoka(kyokaID);
            int rtn = 0;
            object retValue;
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    string strSql = "SELECT Count(*) FROM print_list";
                    strSql = strSql + " WHERE print_id = @PID";
                    strSql = strSql + " AND question_id = @QID";

                    SqlCeCommand cmdCount = new SqlCeCommand(strSql, cn);
                    cmdCount.Parameters.Add(new SqlCeParameter("@PID", printID ?? ""));
                    cmdCount.Parameters.Add(new SqlCeParameter("@QID", mondaiID ?? ""));
                    retValue = cmdCount.ExecuteScalar();
                    if (retValue == System.DBNull.Value)
                    {
                        rtn = 0;
                    }
                    else
                    {
                        rtn = (int)retValue;
                    }
                }
                catch (SqlCeException ex)
                {
                    MessageBox.Show(ex.Message);
                    return 0;
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
            return rtn;
        }

        /// <summary>
        /// Marks the series row whose keyid equals strBunrui as installed, so
        /// GetDataSetSeriesPropaty lists it. An empty value returns at once, and a keyid with no
        /// row changes nothing.
        /// </summary>
        public static void SetSeriesBunrui(string kyokaID, string strBunrui)
        {
            if(strBunrui == "" || strBunrui == "")
            {
                return;
            }

            string connStr = GetConnectStringKyoka(kyokaID);
            using (SqlCeConnection cn = new SqlCeConnection(connStr))
            {
                try
                {
                    cn.Open();

                    // Only the instal flag is set; other series columns and rows are left
                    // unchanged.
                    string strSql = "UPDATE series SET instal = 1 Where keyid = @KEYID";
                    SqlCeCommand cmdUpdate = new SqlCeCommand(strSql, cn);
                    cmdUpdate.Parameters.Add(new SqlCeParameter("@KEYID", strBunrui ?? ""));
                    cmdUpdate.ExecuteNonQuery();
                }
                catch (SqlCeException ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
            }
        }

        #endregion
    }
}
