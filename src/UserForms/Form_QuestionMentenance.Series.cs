/*
 * Builds the series selection area of the question maintenance form from the rows that
 * ClsDB.GetDataSetSeriesPropaty returns, and handles the grid selection buttons. When swSchool is
 * 1, MakeSeriesPropaty queries with the key "H" and creates one check box per row, sorted into
 * four panels by the bunrui column. For any other value it queries with "JH" and spreads the boxes
 * over nine panels, keyed by the first six characters of the name column. Either way the boxes are
 * stored in seriesChekBoxes, take tab positions from the shared tabIndex counter, and are placed
 * inside flowSeries, which is then appended to flowLayoutPanel1. MakeSeriesListBox shows the "H"
 * rows as a checked list instead and keeps SashiList index-aligned with the list items, while the
 * three button handlers tick or clear the grid's first column and copy ticked rows into
 * downLoadArry.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CalriTix.UserForms
{
    public partial class Form_QuestionMentenance : Form
    {
        /// <summary>
        /// Creates and places the series controls for one of two layouts. Each call builds new
        /// panels and labels and a new seriesChekBoxes array, then adds them to flowSeries, which
        /// this method does not create and which must already exist. Calling it again adds the new
        /// set alongside whatever flowSeries already holds, and the tabIndex counter keeps
        /// advancing across calls.
        /// </summary>
        private void MakeSeriesPropaty(int swSchool)
        {
            // Only the value 1 selects the "H" layout. Every other value, including 0 and negative
            // numbers, falls through to the "JH" layout in the else branch.
            if (swSchool == 1)
            {

                #region コントロール

                // The four group panels are created up front and hidden. A group with no rows
                // still gets its panel added to flowSeries later, but that panel stays invisible.
                // A panel becomes visible only when a row with its bunrui value is met in the
                // loop.
                this.flowText = new FlowLayoutPanel();
                this.flowShidosho = new FlowLayoutPanel();
                this.flowSankousho = new FlowLayoutPanel();
                this.flowMondai = new FlowLayoutPanel();

                this.flowText.Visible = false;
                this.flowShidosho.Visible = false;
                this.flowSankousho.Visible = false;
                this.flowMondai.Visible = false;

                // This heading is the first item placed in flowSeries, with a flow break after it,
                // so every group panel starts on the line below it.
                this.labelSeries = new Label();
                this.labelSeries.Text = "●シリーズ：";
                this.labelSeries.Name = "labelSeries";
                this.labelSeries.AutoSize = true;
                this.labelSeries.Anchor = AnchorStyles.None;
                this.labelSeries.Margin = new Padding(0, 0, 0, 0);
                #endregion

                string kyoukan = "H";
                // Passes the form's strID and the key "H" to the query. The loop below reads the
                // columns name, display, bunrui, simbol, instal and keyid from every row, so the
                // returned table must contain all six; a missing column makes the DataRow indexer
                // throw ArgumentException.
                DataTable dtSeries = CalriTix.MyClass.ClsDB.GetDataSetSeriesPropaty(this.strID, kyoukan);
                int k = dtSeries.Rows.Count;
                // There is one slot per row, so index i of seriesChekBoxes matches row i of
                // dtSeries. An empty result gives a zero-length array and no boxes. A row whose
                // bunrui matches none of the four cases below leaves its slot null.
                this.seriesChekBoxes = new CheckBox[k];

                // Holds the bunrui of the previous row. Because it starts empty, the first row
                // always runs the panel setup unless its own bunrui is empty.
                string strBefore = "";

                string str1 = "";
                string str2 = "";
                string str3 = "";
                string str4 = "";
                string str5 = "";
                string btName = "";

                string keyid = "";

                for (int i = 0; i < k; i++)
                {
                    #region ボックス取得

                    str1 = dtSeries.Rows[i]["name"].ToString();
                    str2 = dtSeries.Rows[i]["display"].ToString();
                    str3 = dtSeries.Rows[i]["bunrui"].ToString();
                    str4 = dtSeries.Rows[i]["simbol"].ToString();
                    str5 = dtSeries.Rows[i]["instal"].ToString();

                    keyid = dtSeries.Rows[i]["keyid"].ToString();

                    // The panel setup runs only when bunrui differs from the previous row, so each
                    // run of equal values builds its heading once. For example, the bunrui
                    // sequence TXh, TXh, TXm runs the setup on rows 0 and 2 only. If rows of one
                    // bunrui are not adjacent in the result, the setup runs again for the later
                    // run, and for TXh or TXm a second heading label is added to the same panel.
                    if (str3 != strBefore)
                    {
                        switch (str3)
                        {
                            case "TXh":
                                #region コントロール

                                // Making the panel visible here, on the first row of its group, is
                                // what distinguishes a populated group from an empty one at
                                // placement time.
                                this.flowText.Visible = true;
                                this.flowText.Name = "flowText";
                                this.flowText.AutoSize = true;
                                this.flowText.Margin = new Padding(0, 0, 0, 0);
                                this.flowText.Size = new Size(160, 12);
                                this.flowText.Anchor = AnchorStyles.None;
                                // The heading label is added before any check box of this row,
                                // because this switch runs ahead of the box-creating switch below.
                                // That makes it the first child of flowText.
                                this.labelText = new Label();
                                this.labelText.Text = "教科書　";
                                this.labelText.Name = "labelText";
                                this.labelText.AutoSize = true;
                                this.labelText.Anchor = AnchorStyles.None;
                                this.labelText.Margin = new Padding(0, 0, 0, 0);

                                this.flowText.Controls.Add(this.labelText);
                                #endregion
                                break;
                            case "TXm":
                                #region コントロール

                                this.flowShidosho.Visible = true;
                                this.flowShidosho.Name = "flowShidosho";
                                this.flowShidosho.AutoSize = true;
                                this.flowShidosho.Margin = new Padding(0, 0, 0, 0);
                                this.flowShidosho.Anchor = AnchorStyles.None;
                                // Like the TXh case, this adds the heading as the first child of
                                // flowShidosho before the row's box is added.
                                this.labelShidosho = new Label();
                                this.labelShidosho.Text = "指導書　";
                                this.labelShidosho.Name = "labelText";
                                this.labelShidosho.AutoSize = true;
                                this.labelShidosho.Anchor = AnchorStyles.None;
                                this.labelShidosho.Margin = new Padding(0, 0, 0, 0);

                                this.flowShidosho.Controls.Add(this.labelShidosho);
                                #endregion
                                break;
                            // The SR and CP panels receive no heading label, so they show only
                            // their check boxes.
                            case "SR":
                                #region コントロール

                                this.flowSankousho.Visible = true;
                                this.flowSankousho.Name = "flowSankousho";
                                this.flowSankousho.AutoSize = true;
                                this.flowSankousho.Margin = new Padding(0, 0, 0, 0);
                                this.flowSankousho.Anchor = AnchorStyles.None;

                                #endregion
                                break;
                            case "CP":
                                #region コントロール

                                this.flowMondai.Visible = true;
                                this.flowMondai.Name = "flowMondai";
                                this.flowMondai.AutoSize = true;
                                this.flowMondai.Margin = new Padding(0, 0, 0, 0);
                                // AutoSize is turned on just above, so the panel can grow past
                                // this 200 by 12 size to fit the boxes added to it.
                                this.flowMondai.Size = new Size(200, 12);

                                #endregion
                                break;
                        }
                    }

                    // The box's Name is set to the row's keyid and its Text to the name column.
                    // Apart from the caption, keyid is the only value from the row that the box
                    // keeps.
                    btName = keyid;
                    switch (str3)
                    {
                        // The four cases differ only in the target panel. A bunrui outside TXh,
                        // TXm, SR and CP creates no box for that row.
                        case "TXh":
                            #region コントロール

                            this.seriesChekBoxes[i] = new CheckBox();
                            this.seriesChekBoxes[i].AutoSize = true;
                            // Every series box in both layouts gets the same Tag, "1005".
                            this.seriesChekBoxes[i].Tag = "1005";
                            this.seriesChekBoxes[i].Name = btName;
                            // tabIndex is a form field that is post-incremented per box. The boxes
                            // therefore continue the tab order from controls built before this
                            // call and leave the counter ready for controls built after it.
                            this.seriesChekBoxes[i].TabIndex = this.tabIndex++;
                            this.seriesChekBoxes[i].Text = str1;
                            this.seriesChekBoxes[i].UseVisualStyleBackColor = true;
                            this.seriesChekBoxes[i].Margin = new Padding(0, 0, 0, 0);

                            this.flowText.Controls.Add(this.seriesChekBoxes[i]);
                            // No flow break follows a box, so boxes of the same group sit next to
                            // each other after the group heading instead of each starting a new
                            // line.
                            this.flowText.SetFlowBreak(this.seriesChekBoxes[i], false);
                            #endregion
                            break;
                        case "TXm":
                            #region コントロール

                            this.seriesChekBoxes[i] = new CheckBox();
                            this.seriesChekBoxes[i].AutoSize = true;
                            this.seriesChekBoxes[i].Tag = "1005";
                            this.seriesChekBoxes[i].Name = btName;
                            this.seriesChekBoxes[i].TabIndex = this.tabIndex++;
                            this.seriesChekBoxes[i].Text = str1;
                            this.seriesChekBoxes[i].UseVisualStyleBackColor = true;
                            this.seriesChekBoxes[i].Margin = new Padding(0, 0, 0, 0);

                            this.flowShidosho.Controls.Add(this.seriesChekBoxes[i]);
                            this.flowShidosho.SetFlowBreak(this.seriesChekBoxes[i], false);
                            #endregion
                            break;
                        case "SR":
                            #region コントロール

                            this.seriesChekBoxes[i] = new CheckBox();
                            this.seriesChekBoxes[i].AutoSize = true;
                            this.seriesChekBoxes[i].Tag = "1005";
                            this.seriesChekBoxes[i].Name = btName;
                            this.seriesChekBoxes[i].TabIndex = this.tabIndex++;
                            this.seriesChekBoxes[i].Text = str1;
                            this.seriesChekBoxes[i].UseVisualStyleBackColor = true;
                            this.seriesChekBoxes[i].Margin = new Padding(0, 0, 0, 0);

                            this.flowSankousho.Controls.Add(this.seriesChekBoxes[i]);
                            this.flowSankousho.SetFlowBreak(this.seriesChekBoxes[i], false);
                            #endregion
                            break;
                        case "CP":
                            #region コントロール

                            this.seriesChekBoxes[i] = new CheckBox();
                            this.seriesChekBoxes[i].AutoSize = true;
                            this.seriesChekBoxes[i].Tag = "1005";
                            this.seriesChekBoxes[i].Name = btName;
                            this.seriesChekBoxes[i].TabIndex = this.tabIndex++;
                            this.seriesChekBoxes[i].Text = str1;
                            this.seriesChekBoxes[i].UseVisualStyleBackColor = true;
                            this.seriesChekBoxes[i].Margin = new Padding(0, 0, 0, 0);

                            this.flowMondai.Controls.Add(this.seriesChekBoxes[i]);
                            this.flowMondai.SetFlowBreak(this.seriesChekBoxes[i], false);
                            #endregion
                            break;
                    }
                    
                    // Recorded after both switches, so the next row compares its bunrui against
                    // this row's value.
                    strBefore = str3;

                    #endregion
                }
                #region 配置

                // Placement order fixes the on-screen order: the heading, then the TXh, TXm, SR
                // and CP panels. Each is followed by a flow break so that every group starts on a
                // new line. Panels of groups with no rows are added too, but they stay hidden.
                this.flowSeries.Controls.Add(this.labelSeries);
                this.flowSeries.SetFlowBreak(this.labelSeries, true);

                this.flowSeries.Controls.Add(this.flowText);
                this.flowSeries.SetFlowBreak(this.flowText, true); ;
                try
                {
                    if (flowShidosho != null)
                    {
                        this.flowSeries.Controls.Add(this.flowShidosho);
                        this.flowSeries.SetFlowBreak(this.flowShidosho, true); ;
                    }
                }
                catch { }
                try
                {
                    if (flowSankousho != null)
                    {
                        this.flowSeries.Controls.Add(this.flowSankousho);
                        this.flowSeries.SetFlowBreak(this.flowSankousho, true); ;
                    }
                }
                catch { }
                try
                {
                    if (flowMondai != null)
                    {
                        this.flowSeries.Controls.Add(this.flowMondai);
                        this.flowSeries.SetFlowBreak(this.flowMondai, true); ;
                    }
                }
                catch { }

                // flowSeries is appended to flowLayoutPanel1 only after it has been filled, with a
                // break so that later controls start below it.
                this.flowLayoutPanel1.Controls.Add(this.flowSeries);
                this.flowLayoutPanel1.SetFlowBreak(this.flowSeries, true);
                #endregion
            }
            else
            {
                #region コントロール

                // Nine hidden panels are created. flowSystem1 to flowSystem3 hold group システム数1
                // (テキスト, then two 問題集 parts), flowSystem4 to flowSystem6 hold group システム数2 in the
                // same way, and flowSystem7, flowSystem8 and flowSystem9 hold groups システム数3,
                // システム数4 and システム数5, one panel each.
                this.flowSystem1 = new FlowLayoutPanel();
                this.flowSystem2 = new FlowLayoutPanel();
                this.flowSystem3 = new FlowLayoutPanel();
                this.flowSystem4 = new FlowLayoutPanel();
                this.flowSystem5 = new FlowLayoutPanel();
                this.flowSystem6 = new FlowLayoutPanel();
                this.flowSystem7 = new FlowLayoutPanel();
                this.flowSystem8 = new FlowLayoutPanel();
                this.flowSystem9 = new FlowLayoutPanel();

                this.flowSystem1.Visible = false;
                this.flowSystem2.Visible = false;
                this.flowSystem3.Visible = false;
                this.flowSystem4.Visible = false;
                this.flowSystem5.Visible = false;
                this.flowSystem6.Visible = false;
                this.flowSystem7.Visible = false;
                this.flowSystem8.Visible = false;
                this.flowSystem9.Visible = false;

                // In this layout two headings lead the area, labelSeries and then labelSashiJH,
                // and both are placed before any group.
                this.labelSeries = new Label();
                this.labelSeries.Text = "＜システム数学＞";
                this.labelSeries.Name = "labelSeries";
                this.labelSeries.AutoSize = true;
                this.labelSeries.Anchor = AnchorStyles.None;
                this.labelSeries.Margin = new Padding(0, 0, 0, 0);

                this.labelSashiJH = new Label();
                this.labelSashiJH.Text = "●冊子：";
                this.labelSashiJH.Name = "labelSeries";
                this.labelSashiJH.AutoSize = true;
                this.labelSashiJH.Anchor = AnchorStyles.None;
                this.labelSashiJH.Margin = new Padding(0, 0, 0, 0);

                #endregion

                string kyoukan = "JH";
                // The same query as the "H" layout, but with the key "JH". Here the columns name,
                // bunrui and keyid decide each box's panel, caption and Name.
                DataTable dtSeries = CalriTix.MyClass.ClsDB.GetDataSetSeriesPropaty(this.strID, kyoukan);
                int k = dtSeries.Rows.Count;
                // With no JH rows, flowGakko is hidden. The rest of the method still runs, so
                // flowSeries still receives both headings and the nine hidden panels.
                if (k == 0)
                {
                    flowGakko.Visible = false;
                }
                this.seriesChekBoxes = new CheckBox[k];

                // strBefore1 holds the six-character group prefix of the previous row and drives
                // the panel setup check.
                string strBefore = "";
                string strBefore1 = "";

                string str1 = "";
                string str2 = "";
                string str3 = "";
                string str4 = "";
                string str5 = "";
                string str7 = "";
                string btName = "";

                string keyid = "";

                for (int i = 0; i < k; i++)
                {
                    #region ボックス取得

                    str1 = dtSeries.Rows[i]["name"].ToString();
                    // The group key is the first six characters of name, compared exactly against
                    // the five case keys; for example, a name beginning システム数2 selects the システム数2
                    // case. A name shorter than six characters makes Substring throw
                    // ArgumentOutOfRangeException. Any other six-character prefix matches no case,
                    // so that row's box is created but never added to a panel.
                    str7 = str1.Substring(0, 6);
                    str2 = dtSeries.Rows[i]["display"].ToString();
                    str3 = dtSeries.Rows[i]["bunrui"].ToString();
                    str4 = dtSeries.Rows[i]["simbol"].ToString();
                    str5 = dtSeries.Rows[i]["instal"].ToString();

                    // The panel setup runs only when the prefix changes from the previous row, so
                    // headings are built once per run of equal prefixes. A group whose rows
                    // reappear after another group's rows rebuilds its labels and adds them to its
                    // panels again.
                    if (str7 != strBefore1)
                    {
                        switch (str7)
                        {
                            // The first row of group 1 reveals all three of its panels at once,
                            // even if the group has only text rows or only one kind of
                            // problem-book row. A panel left without boxes then shows only its
                            // label.
                            case "システム数1":
                                #region コントロール

                                this.flowSystem1.Visible = true;
                                this.flowSystem1.Name = "flowSystem1";
                                this.flowSystem1.AutoSize = true;
                                // The 20-pixel left margin indents the panels of groups 1 and 2
                                // under labelSystem1 and labelSystem2, which sit on their own
                                // lines in flowSeries. Groups 3 to 5 use no indent and carry their
                                // heading inside their single panel instead.
                                this.flowSystem1.Margin = new Padding(20, 0, 0, 0);
                                this.flowSystem1.Anchor = AnchorStyles.None;

                                this.flowSystem2.Visible = true;
                                this.flowSystem2.Name = "flowSystem2";
                                this.flowSystem2.AutoSize = true;
                                this.flowSystem2.Margin = new Padding(20, 0, 0, 0);
                                this.flowSystem2.Anchor = AnchorStyles.None;

                                this.flowSystem3.Visible = true;
                                this.flowSystem3.Name = "flowSystem3";
                                this.flowSystem3.AutoSize = true;
                                this.flowSystem3.Margin = new Padding(20, 0, 0, 0);
                                this.flowSystem3.Anchor = AnchorStyles.None;
                                
                                // labelSystem1 is not added to a panel here. The placement section
                                // puts it directly into flowSeries, just before flowSystem1.
                                this.labelSystem1 = new Label();
                                this.labelSystem1.Text = "システム数学1";
                                this.labelSystem1.Name = "labelSystem1";
                                this.labelSystem1.AutoSize = true;
                                this.labelSystem1.Anchor = AnchorStyles.None;
                                this.labelSystem1.Margin = new Padding(0, 0, 0, 0);

                                this.labelSystem1Text1 = new Label();
                                this.labelSystem1Text1.Text = "テキスト　";
                                this.labelSystem1Text1.Name = "labelSystem1Text1";
                                this.labelSystem1Text1.AutoSize = true;
                                this.labelSystem1Text1.Anchor = AnchorStyles.None;
                                this.labelSystem1Text1.Margin = new Padding(0, 0, 0, 0);

                                this.labelSystem1Text2 = new Label();
                                this.labelSystem1Text2.Text = "問題集　代数編　";
                                this.labelSystem1Text2.Name = "labelSystem1Text2";
                                this.labelSystem1Text2.AutoSize = true;
                                this.labelSystem1Text2.Anchor = AnchorStyles.None;
                                this.labelSystem1Text2.Margin = new Padding(0, 0, 0, 0);

                                this.labelSystem1Text3 = new Label();
                                this.labelSystem1Text3.Text = "問題集　幾何編　";
                                this.labelSystem1Text3.Name = "labelSystem1Text3";
                                this.labelSystem1Text3.AutoSize = true;
                                this.labelSystem1Text3.Anchor = AnchorStyles.None;
                                this.labelSystem1Text3.Margin = new Padding(0, 0, 0, 0);

                                // Each part label becomes the first child of its panel, ahead of
                                // the boxes that the placement switch below adds for this and
                                // later rows.
                                this.flowSystem1.Controls.Add(this.labelSystem1Text1);
                                this.flowSystem1.SetFlowBreak(this.labelSystem1Text1, false);
                                this.flowSystem2.Controls.Add(this.labelSystem1Text2);
                                this.flowSystem2.SetFlowBreak(this.labelSystem1Text2, false);
                                this.flowSystem3.Controls.Add(this.labelSystem1Text3);
                                this.flowSystem3.SetFlowBreak(this.labelSystem1Text3, false);
                                #endregion
                                break;
                            case "システム数2":
                                #region コントロール

                                this.flowSystem4.Visible = true;
                                this.flowSystem4.Name = "flowSystem4";
                                this.flowSystem4.AutoSize = true;
                                this.flowSystem4.Margin = new Padding(20, 0, 0, 0);
                                this.flowSystem4.Anchor = AnchorStyles.None;

                                this.flowSystem5.Visible = true;
                                this.flowSystem5.Name = "flowSystem5";
                                this.flowSystem5.AutoSize = true;
                                this.flowSystem5.Margin = new Padding(20, 0, 0, 0);
                                this.flowSystem5.Anchor = AnchorStyles.None;

                                this.flowSystem6.Visible = true;
                                this.flowSystem6.Name = "flowSystem6";
                                this.flowSystem6.AutoSize = true;
                                this.flowSystem6.Margin = new Padding(20, 0, 0, 0);
                                this.flowSystem6.Anchor = AnchorStyles.None;

                                // Group 2 mirrors group 1: labelSystem2 goes straight into
                                // flowSeries later, and the three part labels lead flowSystem4,
                                // flowSystem5 and flowSystem6.
                                this.labelSystem2 = new Label();
                                this.labelSystem2.Text = "システム数学2";
                                this.labelSystem2.Name = "labelSystem2";
                                this.labelSystem2.AutoSize = true;
                                this.labelSystem2.Anchor = AnchorStyles.None;
                                this.labelSystem2.Margin = new Padding(0, 0, 0, 0);

                                this.labelSystem2Text1 = new Label();
                                this.labelSystem2Text1.Text = "テキスト　";
                                this.labelSystem2Text1.Name = "labelSystem2Text1";
                                this.labelSystem2Text1.AutoSize = true;
                                this.labelSystem2Text1.Anchor = AnchorStyles.None;
                                this.labelSystem2Text1.Margin = new Padding(0, 0, 0, 0);

                                this.labelSystem2Text2 = new Label();
                                this.labelSystem2Text2.Text = "問題集　代数編　";
                                this.labelSystem2Text2.Name = "labelSystem2Text2";
                                this.labelSystem2Text2.AutoSize = true;
                                this.labelSystem2Text2.Anchor = AnchorStyles.None;
                                this.labelSystem2Text2.Margin = new Padding(0, 0, 0, 0);

                                this.labelSystem2Text3 = new Label();
                                this.labelSystem2Text3.Text = "問題集　幾何編　";
                                this.labelSystem2Text3.Name = "labelSystem2Text3";
                                this.labelSystem2Text3.AutoSize = true;
                                this.labelSystem2Text3.Anchor = AnchorStyles.None;
                                this.labelSystem2Text3.Margin = new Padding(0, 0, 0, 0);

                                this.flowSystem4.Controls.Add(this.labelSystem2Text1);
                                this.flowSystem4.SetFlowBreak(this.labelSystem2Text1, false);
                                this.flowSystem5.Controls.Add(this.labelSystem2Text2);
                                this.flowSystem5.SetFlowBreak(this.labelSystem2Text2, false);
                                this.flowSystem6.Controls.Add(this.labelSystem2Text3);
                                this.flowSystem6.SetFlowBreak(this.labelSystem2Text3, false);
                                #endregion
                                break;
                            case "システム数3":
                                #region コントロール
                                this.flowSystem7.Visible = true;
                                this.flowSystem7.Name = "flowSystem7";
                                this.flowSystem7.AutoSize = true;
                                this.flowSystem7.Margin = new Padding(0, 0, 0, 0);
                                this.flowSystem7.Anchor = AnchorStyles.None;

                                // For groups 3 to 5 the group heading is added inside the panel
                                // itself, so it precedes that group's boxes on the same line.
                                this.labelSystem3 = new Label();
                                this.labelSystem3.Text = "システム数学3　";
                                this.labelSystem3.Name = "labelSystem3";
                                this.labelSystem3.AutoSize = true;
                                this.labelSystem3.Anchor = AnchorStyles.None;
                                this.labelSystem3.Margin = new Padding(0, 0, 0, 0);
 
                                this.flowSystem7.Controls.Add(this.labelSystem3);
                                #endregion
                                break;
                            case "システム数4":
                                #region コントロール

                                this.flowSystem8.Visible = true;
                                this.flowSystem8.Name = "flowSystem8";
                                this.flowSystem8.AutoSize = true;
                                this.flowSystem8.Margin = new Padding(0, 0, 0, 0);
                                this.flowSystem8.Anchor = AnchorStyles.None;

                                this.labelSystem4 = new Label();
                                this.labelSystem4.Text = "システム数学4　";
                                this.labelSystem4.Name = "labelSystem4";
                                this.labelSystem4.AutoSize = true;
                                this.labelSystem4.Anchor = AnchorStyles.None;
                                this.labelSystem4.Margin = new Padding(0, 0, 0, 0);

                                this.flowSystem8.Controls.Add(this.labelSystem4);
                                #endregion
                                break;
                            case "システム数5":
                                #region コントロール

                                this.flowSystem9.Visible = true;
                                this.flowSystem9.Name = "flowSystem9";
                                this.flowSystem9.AutoSize = true;
                                this.flowSystem9.Margin = new Padding(0, 0, 0, 0);
                                this.flowSystem9.Anchor = AnchorStyles.None;

                                this.labelSystem5 = new Label();
                                this.labelSystem5.Text = "システム数学5　";
                                this.labelSystem5.Name = "labelSystem5";
                                this.labelSystem5.AutoSize = true;
                                this.labelSystem5.Anchor = AnchorStyles.None;
                                this.labelSystem5.Margin = new Padding(0, 0, 0, 0);

                                this.flowSystem9.Controls.Add(this.labelSystem5);
                                #endregion
                                break;
                        }
                    }

                    // The caption comes from keywords in name, tested in the order 発展, 標準, 代数, 幾何,
                    // so the first match wins. A name holding both 発展 and 代数 is captioned 発展編.
                    // With none of the keywords, a TXh row is captioned テキスト and a row of any
                    // other bunrui 問題集.
                    string strChek = "";
                    if (str1.Contains("発展"))
                    {
                        strChek = "発展編";
                    }
                    else if (str1.Contains("標準"))
                    {
                        strChek = "標準編";
                    }
                    else if (str1.Contains("代数"))
                    {
                        strChek = "代数編";
                    }
                    else if (str1.Contains("幾何"))
                    {
                        strChek = "幾何編";
                    }
                    else
                    {
                        if (str3 == "TXh")
                        {
                            strChek = "テキスト";
                        }
                        else
                        {
                            strChek = "問題集";
                        }
                    }

                    // keyid is read here, after the caption is chosen. As in the "H" layout, it
                    // becomes the box's Name.
                    keyid = dtSeries.Rows[i]["keyid"].ToString();
                    btName = keyid;

                    // Unlike the "H" layout, a box is created for every row whatever its bunrui or
                    // prefix, so no slot of seriesChekBoxes is left null in this branch.
                    this.seriesChekBoxes[i] = new CheckBox();
                    this.seriesChekBoxes[i].AutoSize = true;
                    this.seriesChekBoxes[i].Tag = "1005";
                    this.seriesChekBoxes[i].Name = btName;
                    // AutoSize is set just above, so the box is sized to fit its caption instead
                    // of being held at 48 by 12.
                    this.seriesChekBoxes[i].Size = new Size(48, 12);
                    this.seriesChekBoxes[i].TabIndex = this.tabIndex++;
                    this.seriesChekBoxes[i].Text = strChek;
                    this.seriesChekBoxes[i].UseVisualStyleBackColor = true;
                    this.seriesChekBoxes[i].Margin = new Padding(0, 0, 0, 0);

                    // Groups 1 and 2 place a box by bunrui and name: a TXh row goes to the text
                    // panel, a row whose name contains 代数 to the second panel, and every other row
                    // to the third. For example, a non-TXh システム数1 row containing 発展 lands in
                    // flowSystem3 with the caption 発展編. Groups 3 to 5 put all of their boxes in
                    // their single panel.
                    switch (str7)
                    {
                        case "システム数1":
                            if (str3 == "TXh")
                            {
                                this.flowSystem1.Controls.Add(this.seriesChekBoxes[i]);
                                this.flowSystem1.SetFlowBreak(this.seriesChekBoxes[i], false);
                            }
                            else
                            {
                                if (str1.Contains("代数"))
                                {
                                    this.flowSystem2.Controls.Add(this.seriesChekBoxes[i]);
                                    this.flowSystem2.SetFlowBreak(this.seriesChekBoxes[i], false);
                                }
                                else
                                {
                                    this.flowSystem3.Controls.Add(this.seriesChekBoxes[i]);
                                    this.flowSystem3.SetFlowBreak(this.seriesChekBoxes[i], false);
                                }
                            }
                            break;
                        case "システム数2":
                            if (str3 == "TXh")
                            {
                                this.flowSystem4.Controls.Add(this.seriesChekBoxes[i]);
                                this.flowSystem4.SetFlowBreak(this.seriesChekBoxes[i], false);
                            }
                            else
                            {
                                if (str1.Contains("代数"))
                                {
                                    this.flowSystem5.Controls.Add(this.seriesChekBoxes[i]);
                                    this.flowSystem5.SetFlowBreak(this.seriesChekBoxes[i], false);
                                }
                                else
                                {
                                    this.flowSystem6.Controls.Add(this.seriesChekBoxes[i]);
                                    this.flowSystem6.SetFlowBreak(this.seriesChekBoxes[i], false);
                                }
                            }
                            break;
                        case "システム数3":
                            this.flowSystem7.Controls.Add(this.seriesChekBoxes[i]);
                            this.flowSystem7.SetFlowBreak(this.seriesChekBoxes[i], false);
                            break;
                        case "システム数4":
                            this.flowSystem8.Controls.Add(this.seriesChekBoxes[i]);
                            this.flowSystem8.SetFlowBreak(this.seriesChekBoxes[i], false);
                            break;
                        case "システム数5":
                            this.flowSystem9.Controls.Add(this.seriesChekBoxes[i]);
                            this.flowSystem9.SetFlowBreak(this.seriesChekBoxes[i], false);
                            break;
                    }
                    strBefore = str3;
                    // Remember this row's prefix so the next row's setup check compares against
                    // it.
                    strBefore1 = str7;

                    #endregion
                }
                #region 配置

                // The order in flowSeries is labelSeries, labelSashiJH, labelSystem1 with
                // flowSystem1 to flowSystem3, labelSystem2 with flowSystem4 to flowSystem6, then
                // flowSystem7 to flowSystem9. Each item is followed by a break so it starts its
                // own line.
                this.flowSeries.Controls.Add(this.labelSeries);
                this.flowSeries.SetFlowBreak(this.labelSeries, true);

                this.flowSeries.Controls.Add(this.labelSashiJH);
                this.flowSeries.SetFlowBreak(this.labelSashiJH, true);
                try
                {
                    // labelSystem1 is assigned only when a システム数1 row is met. While no call has
                    // assigned it the field is still null, and this check skips the heading so no
                    // label is added for a missing group.
                    if (labelSystem1 != null)
                    {
                        this.flowSeries.Controls.Add(this.labelSystem1);
                        this.flowSeries.SetFlowBreak(this.labelSystem1, true);
                    }
                }
                catch
                {
                }
                try
                {
                    if (flowSystem1 != null)
                    {
                        this.flowSeries.Controls.Add(this.flowSystem1);
                        this.flowSeries.SetFlowBreak(this.flowSystem1, true);
                    }
                }
                catch 
                {
                }
                try
                {
                    if (flowSystem2 != null)
                    {
                        this.flowSeries.Controls.Add(this.flowSystem2);
                        this.flowSeries.SetFlowBreak(this.flowSystem2, true);
                    }
                }
                catch
                {
                }
                try
                {
                    if (flowSystem3 != null)
                    {
                        this.flowSeries.Controls.Add(this.flowSystem3);
                        this.flowSeries.SetFlowBreak(this.flowSystem3, true);
                    }
                }
                catch
                {
                }
                try
                {
                    // The same rule applies to labelSystem2: it is placed only if a システム数2 row has
                    // assigned it.
                    if (labelSystem2 != null)
                    {
                        this.flowSeries.Controls.Add(this.labelSystem2);
                        this.flowSeries.SetFlowBreak(this.labelSystem2, true);
                    }
                }
                catch
                {
                }
                try
                {
                    if (flowSystem4 != null)
                    {
                        this.flowSeries.Controls.Add(this.flowSystem4);
                        this.flowSeries.SetFlowBreak(this.flowSystem4, true);
                    }
                }
                catch
                {
                }
                try
                {
                if (flowSystem5 != null)
                    {
                        this.flowSeries.Controls.Add(this.flowSystem5);
                        this.flowSeries.SetFlowBreak(this.flowSystem5, true);
                    }
                }
                catch
                {
                }
                try
                {
                    if (flowSystem6 != null)
                    {
                        this.flowSeries.Controls.Add(this.flowSystem6);
                        this.flowSeries.SetFlowBreak(this.flowSystem6, true);
                    }
                }
                catch
                {
                }
                try
                {
                    if (flowSystem7 != null)
                    {
                        this.flowSeries.Controls.Add(this.flowSystem7);
                        this.flowSeries.SetFlowBreak(this.flowSystem7, true);
                    }
                }
                catch
                {
                }
                try
                {
                    if (flowSystem8 != null)
                    {
                        this.flowSeries.Controls.Add(this.flowSystem8);
                        this.flowSeries.SetFlowBreak(this.flowSystem8, true);
                    }
                }
                catch
                {
                }
                try
                {
                    if (flowSystem9 != null)
                    {
                        this.flowSeries.Controls.Add(this.flowSystem9);
                        this.flowSeries.SetFlowBreak(this.flowSystem9, true);
                    }
                }
                catch
                {
                }

                // As in the "H" layout, the filled flowSeries is appended to flowLayoutPanel1 with
                // a break after it.
                this.flowLayoutPanel1.Controls.Add(this.flowSeries);
                this.flowLayoutPanel1.SetFlowBreak(this.flowSeries, true);
                #endregion
            }
        }

        /// <summary>
        /// Shows the "H" rows in a single checked list box instead of check boxes. Each item
        /// displays the row's display column, and SashiList receives the simbol column at the same
        /// index, so list item i maps to SashiList[i].
        /// </summary>
        private void MakeSeriesListBox()
        {
            #region コントロール

            labelSashiH = new Label();
            labelSashiH.Text = "●冊子：";
            labelSashiH.Name = "labelSashiH";
            labelSashiH.AutoSize = true;
            labelSashiH.Anchor = AnchorStyles.None;
            labelSashiH.Margin = new Padding(0, 0, 0, 0);

            // A fresh SashiList and a fresh list box are created on each call. Both the heading
            // labelSashiH and the list go straight into flowLayoutPanel1, not into flowSeries.
            SashiList = new List<string>();
            listSashiBox = new CheckedListBox();
            // The list box has a fixed size of 300 by 150, so rows beyond what that height shows
            // are reached by scrolling.
            listSashiBox.Size = new Size(300, 150);
            listSashiBox.Anchor = AnchorStyles.None;
            listSashiBox.Margin = new Padding(2, 0, 0, 5);
            #endregion
            string kyoukan = "H";
            // Uses the same query and the same key "H" as the first layout of MakeSeriesPropaty,
            // so both views list the same rows.
            DataTable dtSeries = CalriTix.MyClass.ClsDB.GetDataSetSeriesPropaty(this.strID, kyoukan);
            int k = dtSeries.Rows.Count;
            string str1 = "";
            string str2 = "";

            // SashiList and the list items are appended in the same iteration, which keeps their
            // indexes aligned. Sorting the list box or inserting into only one of them would break
            // that pairing.
            for (int i = 0; i < k; i++)
            {
                str1 = dtSeries.Rows[i]["display"].ToString();
                str2 = dtSeries.Rows[i]["simbol"].ToString();
                this.SashiList.Add(str2);
                this.listSashiBox.Items.Add(str1);
            }

            this.flowLayoutPanel1.Controls.Add(this.labelSashiH);
            this.flowLayoutPanel1.SetFlowBreak(this.labelSashiH, true);
            this.flowLayoutPanel1.Controls.Add(this.listSashiBox);
            this.flowLayoutPanel1.SetFlowBreak(this.listSashiBox, true);
        }
        /// <summary>
        /// 全行を選択
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonAllSel_Click(object sender, EventArgs e)
        {
            // Shows the wait cursor while column 0 of every row is set to true. Column 0 is the
            // tick column that buttonListAdd_Click reads as a bool.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            for (int i = 0; i < this.dataGridView1.Rows.Count; i++)
            {
                this.dataGridView1[0, i].Value = true;
            }
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// 全行の選択を解除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonAllClear_Click(object sender, EventArgs e)
        {
            // Mirrors buttonAllSel_Click, but writes false into column 0 of every row.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            for (int i = 0; i < this.dataGridView1.Rows.Count; i++)
            {
                this.dataGridView1[0, i].Value = false;
            }
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// ダウンロード一覧にチェックのついたものを挿入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonListAdd_Click(object sender, EventArgs e)
        {
            // Copies every ticked row into downLoadArry, using column 1 as the key and column 2 as
            // the value.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            for (int i = 0; i < this.dataGridView1.Rows.Count; i++)
            {
                // A tick cell may hold null, so it is tested before the cast. A value that is not
                // a bool makes the cast throw InvalidCastException.
                if (this.dataGridView1[0, i].Value != null)
                {
                    if ((bool)this.dataGridView1[0, i].Value == true)
                    {
                        // A null value in column 1 or column 2 of a ticked row makes ToString
                        // throw NullReferenceException.
                        string temp_value1 = this.dataGridView1.Rows[i].Cells[1].Value.ToString();
                        string temp_value2 = this.dataGridView1.Rows[i].Cells[2].Value.ToString();
                        // The ContainsKey check makes repeated clicks add nothing new. A key
                        // already present is skipped and keeps its first value: if key A was added
                        // earlier with value X, ticking a row with key A and value Y still leaves
                        // X.
                        if (!this.downLoadArry.ContainsKey(temp_value1))
                        {
                            this.downLoadArry.Add(temp_value1, temp_value2);
                        }
                    }
                }
            }
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }
    }
}
