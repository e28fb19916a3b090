/*
 * Stores a per-control width and height in the `settings` table of a SQL Server Compact database
 * and reads them back, and recursively sets the font size of a control tree. Each row is keyed by
 * the control name in `name`, with the width as text in `value` and the height as text in
 * `contents`. `SetSize` writes a row that `GetWidth` and `GetHeight` later read through the same
 * `name` key. Each method opens and closes its own connection, using the string returned by
 * `ClsDB.GetConnectString`, so no connection state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlServerCe;

namespace CalriTix.MyClass
{
    /// <summary>
    /// Holds only static methods. Every call builds its own connection and commands.
    /// </summary>
    public sealed class ClsWindowsSize
    {
        /// <summary>
        /// Upserts the size row for `cntrlName`. It first counts the matching rows, then runs an
        /// `INSERT` when the count is zero and an `UPDATE` otherwise. Both statements run on one
        /// open connection.
        /// </summary>
        public static void SetSize(string cntrlName, int width, int height)
        {
            // The width has a floor but the height does not. For example, a call with width 300
            // and height 200 stores "360" and "200".
            if (width < 360)
            {
                width = 360;
            }

            string conectStr = ClsDB.GetConnectString();
            using (SqlCeConnection cn = new SqlCeConnection(conectStr))
            {
                try
                {
                    cn.Open();
                    //データ件数取得
                    string sqlStr = "SELECT Count(*) FROM settings Where name = @CONTROLNAME";
                    SqlCeCommand cmd = new SqlCeCommand(sqlStr, cn);
                    List<SqlCeParameter> parameters = new List<SqlCeParameter>()
                    {
                        new SqlCeParameter("@CONTROLNAME", cntrlName)
                    };
                    foreach (SqlCeParameter sp in parameters)
                    {
                        cmd.Parameters.Add(sp);
                    }
                    // `Count(*)` comes back as a boxed `int`, so the direct cast is valid. The
                    // count alone picks the branch. If several rows share the name, the `UPDATE`
                    // below rewrites all of them.
                    int Cnt = (int)cmd.ExecuteScalar();
                    if (Cnt == 0)
                    {
                        //新規挿入
                        sqlStr = "INSERT INTO settings (name, value, contents) \r\n                        VALUES (@ID, @WIDTH, @HEIGHT)";

                        // A fresh command is built because the earlier one already holds
                        // `@CONTROLNAME`. Width and height are stored as strings, so readers must
                        // parse them back.
                        cmd = new SqlCeCommand(sqlStr, cn);
                        parameters = new List<SqlCeParameter>()
                        {
                            new SqlCeParameter("@ID", cntrlName),
                            new SqlCeParameter("@WIDTH", width.ToString()),
                             new SqlCeParameter("@HEIGHT", height.ToString())
                        };
                        foreach (SqlCeParameter sp in parameters)
                        {
                            cmd.Parameters.Add(sp);
                        }
                        cmd.ExecuteNonQuery();
                    }
                    else
                    {
                        //更新
                        sqlStr = "UPDATE settings  \r\n                        SET value = @WIDTH, contents = @HEIGHT\r\n                        Where name = @ID";

                        // Uses the same parameter set as the insert. Only `value` and `contents`
                        // change, and the `name` key is left as it was.
                        cmd = new SqlCeCommand(sqlStr, cn);
                        parameters = new List<SqlCeParameter>()
                        {
                            new SqlCeParameter("@ID", cntrlName),
                            new SqlCeParameter("@WIDTH", width.ToString()),
                             new SqlCeParameter("@HEIGHT", height.ToString())
                        };
                        foreach (SqlCeParameter sp in parameters)
                        {
                            cmd.Parameters.Add(sp);
                        }
                        cmd.ExecuteNonQuery();
                    }
                }
                catch
                {
                   
                }
                finally
                {
                    // The `using` block also disposes the connection. This explicit close just
                    // ends it at the same point on every path.
                    if (cn != null)
                    {
                        cn.Close();
                    }

                }
            }
        }

        /// <summary>
        /// Returns the stored width for `cntrlName`, or 0 when no row matches. Only
        /// `SqlCeException` is caught and shown in a message box, with 0 returned. Other exceptions
        /// reach the caller.
        /// </summary>
        public static int GetWidth(string cntrlName)
        {
            int retWidth = 0;
            string conectStr = ClsDB.GetConnectString();
            using (SqlCeConnection cn = new SqlCeConnection(conectStr))
            {
                try
                {
                    cn.Open();
                    //現在設定値取得
                    string sqlStr = "SELECT value FROM settings Where name = @CONTROLNAME";
                    SqlCeCommand cmd = new SqlCeCommand(sqlStr, cn);
                    List<SqlCeParameter> parameters = new List<SqlCeParameter>()
                    {
                        new SqlCeParameter("@CONTROLNAME", cntrlName)
                    };
                    foreach (SqlCeParameter sp in parameters)
                        cmd.Parameters.Add(sp);

                    // With no matching row, `ExecuteScalar` returns null. The cast then yields a
                    // null string, and `Convert.ToInt32(null)` gives 0. A non-numeric stored text
                    // makes `Convert.ToInt32` throw a `FormatException`, which the catch below
                    // does not handle.
                    string s = (string)cmd.ExecuteScalar();
                    retWidth = Convert.ToInt32(s);
                }

                catch (SqlCeException sqlEx)
                {
                    // The user sees the database message, and the method still returns the current
                    // `retWidth`, which is 0 unless parsing already finished.
                    MessageBox.Show(sqlEx.Message);
                }
                finally
                {
                    if (cn != null)
                    {
                        cn.Close();
                    }

                }
            }

            return retWidth;
        }

        /// <summary>
        /// Mirrors `GetWidth` but reads the `contents` column. It returns 0 when no row matches or
        /// when a `SqlCeException` is raised.
        /// </summary>
        public static int GetHeight(string cntrlName)
        {
            int retHeight = 0;
            string conectStr = ClsDB.GetConnectString();
            using (SqlCeConnection cn = new SqlCeConnection(conectStr))
            {
                try
                {
                    cn.Open();
                    //現在設定値取得
                    string sqlStr = "SELECT contents FROM settings Where name = @CONTROLNAME";
                    SqlCeCommand cmd = new SqlCeCommand(sqlStr, cn);
                    List<SqlCeParameter> parameters = new List<SqlCeParameter>()
                    {
                        new SqlCeParameter("@CONTROLNAME", cntrlName)
                    };
                    foreach (SqlCeParameter sp in parameters)
                        cmd.Parameters.Add(sp);

                    // `Convert.ToInt32(object)` takes the scalar directly: a null result gives 0
                    // and a numeric string is parsed.
                    retHeight = Convert.ToInt32(cmd.ExecuteScalar());
                }

                catch (SqlCeException sqlEx)
                {
                    MessageBox.Show(sqlEx.Message);
                }
                finally
                {
                    if (cn != null)
                    {
                        cn.Close();
                    }

                }
            }

            return retHeight;
        }

        /// <summary>
        /// Applies `fsize` in the "MS UI Gothic" regular style to `contl`, then recurses into every
        /// child. Controls are matched by their exact short type name, so a subclass of `Label` or
        /// `Button` falls to `default` and keeps its font, though its children are still visited.
        /// </summary>
        public static void FontSizeChange(Control contl, float fsize)
        {
            string ss = contl.GetType().ToString();
            // Keeps the text after the last dot. For example, "System.Windows.Forms.TextBox"
            // becomes "TextBox".
            ss = ss.Substring(ss.LastIndexOf(".") + 1);

            switch (ss)
            {
                case "Label":
                    {
                        //ラベルの場合
                        Label lab = (Label)contl;
                        // Labels, text boxes and buttons change only while their font size is
                        // exactly 9. Those already set to another size keep it, and after one call
                        // with `fsize` 12 a second call leaves them unchanged.
                        if (lab.Font.Size == 9)
                        {
                            lab.Font = new System.Drawing.Font("MS UI Gothic", fsize, System.Drawing.FontStyle.Regular);
                        }

                        break;
                    }
                case "TextBox":
                    {
                        //テキストボックスの場合
                        TextBox txt = (TextBox)contl;
                        if (txt.Font.Size == 9)
                        {
                            txt.Font = new System.Drawing.Font("MS UI Gothic", fsize, System.Drawing.FontStyle.Regular);
                        }
                       
                        break;
                    }
                case "ComboBox":
                    {
                        //コンボボックスの場合
                        ComboBox comb = (ComboBox)contl;
                        // Combo boxes, flow layout panels, tree views and check boxes are always
                        // reset, whatever their current size.
                        comb.Font = new System.Drawing.Font("MS UI Gothic", fsize, System.Drawing.FontStyle.Regular);
                        break;
                    }
                case "Button":
                    {
                        //コマンドボタンの場合
                        Button btn = (Button)contl;
                        if (btn.Font.Size == 9)
                        {
                            btn.Font = new System.Drawing.Font("MS UI Gothic", fsize, System.Drawing.FontStyle.Regular);
                        }

                        break;
                    }
                case "FlowLayoutPanel":
                    {
                        //FlowLayoutパネルの場合
                        FlowLayoutPanel flp = (FlowLayoutPanel)contl;
                        flp.Font = new System.Drawing.Font("MS UI Gothic", fsize, System.Drawing.FontStyle.Regular);
                        break;
                    }
                case "DataGridView":
                    {
                        //グリッドビューの場合
                        DataGridView grid = (DataGridView)contl;
                        // A grid needs both the cell style and the header style set, because each
                        // carries its own font.
                        grid.DefaultCellStyle.Font = new System.Drawing.Font("MS UI Gothic", fsize, System.Drawing.FontStyle.Regular);
                        grid.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font("MS UI Gothic", fsize, System.Drawing.FontStyle.Regular);
                        break;
                    }
                case "TreeView":
                    {
                        //ツリービューの場合
                        TreeView tview = (TreeView)contl;
                        tview.Font = new System.Drawing.Font("MS UI Gothic", fsize, System.Drawing.FontStyle.Regular);
                        break;
                    }
                case "CheckBox":
                    {
                        CheckBox cb = (CheckBox)contl;
                        cb.Font = new System.Drawing.Font("MS UI Gothic", fsize, System.Drawing.FontStyle.Regular);
                        break;
                    }
                // Any other control type keeps its font, and the recursion below still runs for
                // it.
                default:
                    break;
            }

            // The recursion visits every descendant depth-first. It runs after the parent's font
            // change, whatever the switch did for the parent.
            if (contl.HasChildren)
            {
                foreach (Control con in contl.Controls)
                {
                    FontSizeChange(con, fsize);
                }
            }
        }
    }
}
