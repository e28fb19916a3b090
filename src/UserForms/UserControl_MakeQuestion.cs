/*
 * Builds and drives a panel for registering a question document in Word. On Load it reads the
 * subject ID, replaces the tree with a category tree loaded from XML, and adds to flowLayoutPanel1
 * a label and an input control for each property row marked for registration, tagging each input
 * with the row's id. The category combos, tagged 1030/1017/1018/1019 (large, middle, small,
 * extra-small), and treeView_Categories drive each other: a tree click selects combo items one
 * path segment at a time, and a combo change refills the next level from that node's children. The
 * database button checks input with NyuryokuCheck and copies Repository.sdf to a temp backup. It
 * then calls ClsWord.SaveQuestion with the name set through SetPanelName, and copies the backup
 * back if the save fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.Data.SqlServerCe;
using System.IO;
using CalriTix.MyClass;

namespace CalriTix.UserForms
{
    public partial class UserControl_MakeQuestion : UserControl
    {
        TextBox[] myTextBoxes;				//動的に配置するテキストボックス
        Label[] myLabels;					//動的に配置するラベル
        /// <summary>
        /// Second dimension allows 10 buttons per property, so an input_option list with more than
        /// 10 entries would overflow it during Load.
        /// </summary>
        CheckBox[,] myChekBoxes;			//動的に配置するチェックボックス
        RadioButton[,] myRadioButtons;      //動的に配置するラジオボタン
        ComboBox[] myComboBoxes;			//動的に配置するコンボボックス
        FlowLayoutPanel[] myFlowPanels;		//動的に配置するプロパティグリッド
        private string strKyokaID = null;	//登録／編集フォーム側に表示する教科ID
        private string strPanelName = null; //登録／編集フォーム上のフォルダー指定用パネル名
        /// <summary>
        /// True only while UserControl_MakeQuestion_Load builds controls, so the combo handler does
        /// not move the tree selection during that time.
        /// </summary>
        bool Load_F; //文字列抽出条件チェック
        /// <summary>
        /// Whole text of the Ryoiki XML file as read by ReadRyoikiJyoho; GetRyoiki searches it as
        /// plain text, not as XML.
        /// </summary>
        string strRyoiki;
        CheckBox[] myChekBoxes2;
        private string strKamokumei;

        /// <summary>
        /// Container that owns imageList1 and toolTip1; Dispose releases them through it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private SplitContainer splitContainer1;
        private Label label2;
        private TreeView treeView_Categories;
        private ImageList imageList1;
        private TableLayoutPanel tableLayoutPanel1;
        private ComboBox comboBox_Style;
        private SplitContainer splitContainer2;
        private Panel panel2;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button button_DBSave;
        private ToolTip toolTip1;
        private Button buttonSaveAs;
        private SaveFileDialog saveFileDialog1;
        private Label labelTitle;
        private TextBox textBox_Title;

        /// <summary>
        ///  デストラクタ
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components is only non-null after InitializeComponent, and is skipped when disposing
            // is false (finalizer path) so managed objects are not touched there.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region ユーザーコントロール作成

        //設計ビューに表示されない領域

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("１．正の数・負の数", 0, 1);
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("２．正の数・負の数の数で量", 0, 1);
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("章末", 0, 1);
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("a数の集合と四則", 0, 1);
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("１．正の数・負の数", 0, 1, new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4});
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("２．文字の式", 0, 1);
            System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("３．方程式");
            System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("４．比例と反比例", 0, 1);
            System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode("７．資料の活用", 0, 1);
            System.Windows.Forms.TreeNode treeNode10 = new System.Windows.Forms.TreeNode("１年", 0, 1, new System.Windows.Forms.TreeNode[] {
            treeNode5,
            treeNode6,
            treeNode7,
            treeNode8,
            treeNode9});
            System.Windows.Forms.TreeNode treeNode11 = new System.Windows.Forms.TreeNode("２年", 0, 1);
            System.Windows.Forms.TreeNode treeNode12 = new System.Windows.Forms.TreeNode("３年", 0, 1);
            System.Windows.Forms.TreeNode treeNode13 = new System.Windows.Forms.TreeNode("カテゴリ", 0, 1, new System.Windows.Forms.TreeNode[] {
            treeNode10,
            treeNode11,
            treeNode12});
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserControl_MakeQuestion));
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.comboBox_Style = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeView_Categories = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.panel2 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelTitle = new System.Windows.Forms.Label();
            this.textBox_Title = new System.Windows.Forms.TextBox();
            this.buttonSaveAs = new System.Windows.Forms.Button();
            this.button_DBSave = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(350, 50);
            this.panel1.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 6F));
            this.tableLayoutPanel1.Controls.Add(this.comboBox_Style, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 20);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(350, 30);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // comboBox_Style
            // 
            this.comboBox_Style.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBox_Style.AutoCompleteCustomSource.AddRange(new string[] {
            "問題",
            "解答",
            "解説",
            "問題+解答",
            "問題+解説+解答"});
            this.comboBox_Style.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Style.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboBox_Style.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.comboBox_Style.FormattingEnabled = true;
            this.comboBox_Style.Items.AddRange(new object[] {
            "問題",
            "解答",
            "問題/解答"});
            this.comboBox_Style.Location = new System.Drawing.Point(73, 3);
            this.comboBox_Style.Name = "comboBox_Style";
            this.comboBox_Style.Size = new System.Drawing.Size(268, 20);
            this.comboBox_Style.TabIndex = 4;
            this.toolTip1.SetToolTip(this.comboBox_Style, "・問題／解答･解説、問題／解答欄を選択すると、画面を分割して表示します。\r\n　元にもどすには、問題または解答･解説などの単独項目を選択します。");
            this.comboBox_Style.SelectedIndexChanged += new System.EventHandler(this.comboBox_Style_SelectedIndexChanged_1);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label2.Location = new System.Drawing.Point(3, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 26);
            this.label2.TabIndex = 2;
            this.label2.Text = "表示形式";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 50);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeView_Categories);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(350, 510);
            this.splitContainer1.SplitterDistance = 207;
            this.splitContainer1.TabIndex = 1;
            // 
            // treeView_Categories
            // 
            this.treeView_Categories.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeView_Categories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView_Categories.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.treeView_Categories.ImageIndex = 0;
            this.treeView_Categories.ImageList = this.imageList1;
            this.treeView_Categories.Location = new System.Drawing.Point(0, 0);
            this.treeView_Categories.Name = "treeView_Categories";
            treeNode1.ImageIndex = 0;
            treeNode1.Name = "ノード0";
            treeNode1.SelectedImageIndex = 1;
            treeNode1.Text = "１．正の数・負の数";
            treeNode2.ImageIndex = 0;
            treeNode2.Name = "ノード1";
            treeNode2.SelectedImageIndex = 1;
            treeNode2.Text = "２．正の数・負の数の数で量";
            treeNode3.ImageIndex = 0;
            treeNode3.Name = "ノード2";
            treeNode3.SelectedImageIndex = 1;
            treeNode3.Text = "章末";
            treeNode4.ImageIndex = 0;
            treeNode4.Name = "ノード3";
            treeNode4.SelectedImageIndex = 1;
            treeNode4.Text = "a数の集合と四則";
            treeNode5.ImageIndex = 0;
            treeNode5.Name = "ノード4";
            treeNode5.SelectedImageIndex = 1;
            treeNode5.Text = "１．正の数・負の数";
            treeNode6.ImageIndex = 0;
            treeNode6.Name = "ノード5";
            treeNode6.SelectedImageIndex = 1;
            treeNode6.Text = "２．文字の式";
            treeNode7.Name = "ノード6";
            treeNode7.Text = "３．方程式";
            treeNode8.ImageIndex = 0;
            treeNode8.Name = "ノード7";
            treeNode8.SelectedImageIndex = 1;
            treeNode8.Text = "４．比例と反比例";
            treeNode9.ImageIndex = 0;
            treeNode9.Name = "ノード8";
            treeNode9.SelectedImageIndex = 1;
            treeNode9.Text = "７．資料の活用";
            treeNode10.ImageIndex = 0;
            treeNode10.Name = "ノード1";
            treeNode10.SelectedImageIndex = 1;
            treeNode10.Text = "１年";
            treeNode11.ImageIndex = 0;
            treeNode11.Name = "ノード2";
            treeNode11.SelectedImageIndex = 1;
            treeNode11.Text = "２年";
            treeNode12.ImageIndex = 0;
            treeNode12.Name = "ノード3";
            treeNode12.SelectedImageIndex = 1;
            treeNode12.Text = "３年";
            treeNode13.ImageIndex = 0;
            treeNode13.Name = "ノード0";
            treeNode13.SelectedImageIndex = 1;
            treeNode13.Text = "カテゴリ";
            this.treeView_Categories.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode13});
            this.treeView_Categories.SelectedImageIndex = 1;
            this.treeView_Categories.Size = new System.Drawing.Size(348, 205);
            this.treeView_Categories.TabIndex = 0;
            this.treeView_Categories.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_Categories_NodeMouseClick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "folder01-001.gif");
            this.imageList1.Images.SetKeyName(1, "folder01-011.gif");
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.panel2);
            this.splitContainer2.Panel1MinSize = 190;
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.buttonSaveAs);
            this.splitContainer2.Panel2.Controls.Add(this.button_DBSave);
            this.splitContainer2.Panel2MinSize = 30;
            this.splitContainer2.Size = new System.Drawing.Size(348, 297);
            this.splitContainer2.SplitterDistance = 252;
            this.splitContainer2.TabIndex = 6;
            // 
            // panel2
            // 
            this.panel2.AutoScroll = true;
            this.panel2.BackColor = System.Drawing.SystemColors.Window;
            this.panel2.Controls.Add(this.flowLayoutPanel1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(2);
            this.panel2.Size = new System.Drawing.Size(348, 252);
            this.panel2.TabIndex = 6;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.Controls.Add(this.labelTitle);
            this.flowLayoutPanel1.Controls.Add(this.textBox_Title);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.flowLayoutPanel1.Location = new System.Drawing.Point(2, 2);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(344, 248);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.SetFlowBreak(this.textBox_Title, true);
            // 
            // labelTitle
            // 
            this.labelTitle.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.labelTitle.AutoSize = true;
            this.labelTitle.Margin = new System.Windows.Forms.Padding(0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(70, 12);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "●タイトル：";
            // 
            // textBox_Title
            // 
            this.textBox_Title.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.textBox_Title.Name = "textBox_Title";
            this.textBox_Title.Size = new System.Drawing.Size(220, 19);
            this.textBox_Title.TabIndex = 1;
            this.textBox_Title.Tag = "title";
            // 
            // buttonSaveAs
            // 
            this.buttonSaveAs.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.buttonSaveAs.Location = new System.Drawing.Point(161, 6);
            this.buttonSaveAs.Name = "buttonSaveAs";
            this.buttonSaveAs.Size = new System.Drawing.Size(172, 26);
            this.buttonSaveAs.TabIndex = 1;
            this.buttonSaveAs.Text = "名前を付けてWord文書保存";
            this.buttonSaveAs.UseVisualStyleBackColor = true;
            this.buttonSaveAs.Click += new System.EventHandler(this.buttonSaveAs_Click);
            // 
            // button_DBSave
            // 
            this.button_DBSave.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.button_DBSave.Location = new System.Drawing.Point(27, 6);
            this.button_DBSave.Name = "button_DBSave";
            this.button_DBSave.Size = new System.Drawing.Size(128, 26);
            this.button_DBSave.TabIndex = 0;
            this.button_DBSave.Text = "データベース登録";
            this.toolTip1.SetToolTip(this.button_DBSave, "・現在の問題をデータベースに登録します。\r\n　問題、解答、解答欄（理科のみ）はセットで登録されます。");
            this.button_DBSave.UseVisualStyleBackColor = true;
            this.button_DBSave.Click += new System.EventHandler(this.button_DBSave_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 100;
            this.toolTip1.AutoPopDelay = 20000;
            this.toolTip1.InitialDelay = 100;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ReshowDelay = 20;
            // 
            // UserControl_MakeQuestion
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("MS UI Gothic", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.MinimumSize = new System.Drawing.Size(350, 350);
            this.Name = "UserControl_MakeQuestion";
            this.Size = new System.Drawing.Size(350, 560);
            this.Tag = "UserControl_MakeQuestion";
            this.Load += new System.EventHandler(this.UserControl_MakeQuestion_Load);
            this.Leave += new System.EventHandler(this.UserControl_MakeQuestion_Leave);
            this.panel1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region ユーザーコントロールの各メソッド

        //ユーザーコントロールの科目ID
        public string GetKyokaID()
        {
            // Null until Load has run, because ClsDB.GetKyokaID is only called there.
            return strKyokaID;
        }

        //ユーザーコントロールのタイトル
        public string GetTitle()
        {
            return textBox_Title.Text;
        }

        //カテゴリ
        public string GetCategory()
        {
            string strText;
            string strTag;

            // The tag is returned for any selected node whose text is non-empty; the tags come
            // from the tree built by ClsXml during Load.
            strText = treeView_Categories.SelectedNode.Text;

            //未選択の場合は0を返す
            if (strText == "")
            {
                return "0";
            }
            else
            {
                return treeView_Categories.SelectedNode.Tag.ToString();
            }
        }

        //ユーザーコントロールのsetnouidが格納された、番号行のパネルの名前をセットする
        public void SetPanelName(string strTitle)
        {
            // The stored name is passed unchanged to ClsWord.SaveQuestion when the database button
            // is pressed.
            strPanelName = strTitle;
        }

        //ユーザーコントロールのフローパネルの取得
        public FlowLayoutPanel GetFlowPanel()
        {
            // This is the panel that holds every dynamic control; GetControl and
            // SetRyoikiRadioButton scan its direct children.
            return flowLayoutPanel1;
        }
        public void SetTitle(string title)
        {
            // The suffix marks the title as a reworked copy, e.g. "式の計算" becomes "式の計算_改編".
            textBox_Title.Text = title + "_改編";
        }

        public UserControl_MakeQuestion()
        {
            InitializeComponent();
        }

        //背景の描画止めないと副作用（既存コントロール抹消）がほかのフォーム表示で発生
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }
        //コンボボックスインデックスからインデックスGET
        private void SetComboIndex(ComboBox cmbBox, string strText)
        {
            // The loop does not stop at a match, so with duplicate item texts the last one is
            // selected; with no match SelectedIndex is left as it was.
            for (int i = 0; i < cmbBox.Items.Count; i++)			//コンボボックスのアイテムを行ぼぶん繰り返し
            {
                if (cmbBox.Items[i].ToString() == strText)		//コンボボックスのアイテムの値が一致したら
                {
                    cmbBox.SelectedIndex = i;				//セットしたテキストのアイテムのインデックスをセット
                }
            }
        }

        //カテゴリ（ツリー）から次のツリー項目を取得
        private string[] GetTreeItems(string strPath)
        {
            // Returns the texts of the direct children of the node at strPath, e.g. "カテゴリ\\１年"
            // gives the texts of that node's children. An unknown path gives an empty array rather
            // than null, so callers can pass it straight to Items.AddRange.
            string[] strItems = null;

            // The search always starts at the first root node, which Load sets to the tree read
            // from XML.
            TreeNode tNode = treeView_Categories.Nodes[0];
            TreeNode tn = GetTreeNode(tNode, strPath);

            if (tn != null)
            {
                int rows = tn.Nodes.Count;
                strItems = new string[rows];

                for (int i = 0; i < rows; i++)
                {
                    strItems[i] = tn.Nodes[i].Text;
                }
                return strItems;
            }
            else
            {
                //カテゴリーに教科名にひもづいたカテゴリーがない場合
                strItems = new string[0];
                return strItems;
            }

        }

        //カテゴリ（ツリー）のパス取得
        private TreeNode GetTreeNode(TreeNode inNode, string strPath)
        {
            // The starting node is compared by Text and its descendants by FullPath. FullPath
            // joins texts with the TreeView separator (a backslash by default), which is why
            // callers build paths with "\\". For example "カテゴリ" matches the root by Text, and
            // "カテゴリ\\１年" matches its child by FullPath.
            if (inNode.Text == strPath)
            {
                return inNode;
            }
            else
            {
                TreeNode newNode;
                int iCount = inNode.Nodes.Count;
                for (int i = 0; i < iCount; i++)
                {
                    newNode = inNode.Nodes[i];

                    if (newNode.FullPath == strPath)
                    {
                        return newNode;
                    }
                    else if (newNode.Nodes.Count > 0)
                    {
                        TreeNode resultNode = GetTreeNode(newNode, strPath);

                        if (resultNode != null)
                        {
                            return resultNode;
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                // Null means no node in this subtree has the requested path.
                return null;
            }
        }

        /// <summary>
        /// Recursively mirrors a directory tree into the node collection, one node per subfolder.
        /// </summary>
        private void SetNewNode(string path, TreeNodeCollection nodes)
        {
            string[] subDirs = System.IO.Directory.GetDirectories(path);
            foreach (string subDir in subDirs)
            {
                // Strips the parent path and the separator, e.g. path "C:\\a" and subDir
                // "C:\\a\\b" gives "b"; this assumes path has no trailing separator.
                string folderName = subDir.Substring(path.Length + 1);

                TreeNode node = new TreeNode();
                node.Text = folderName;
                SetNewNode(subDir, node.Nodes);
                nodes.Add(node);
            }
        }

        //カテゴリのツリーを展開(引数は開く項目のTag)
        private void UpdateExpand(TreeNode RootTreeNode, string inTag)
        {
            // Depth-first search by Tag rather than by text; every node visited must have a Tag,
            // or ToString fails.
            string strTag;

            foreach (TreeNode tn in RootTreeNode.Nodes)
            {
                strTag = tn.Tag.ToString();

                if (strTag == inTag)
                {
                    tn.Expand();                                //該当ノードを展開
                    treeView_Categories.Select();
                    treeView_Categories.SelectedNode = tn;      //該当ノードを選択 
                    treeView_Categories.Focus();                //ツリービューにフォーカスを移す
                    // This return only leaves the current level; outer calls keep looping, so a
                    // later node in another branch with the same tag would also be expanded and
                    // selected.
                    return;                                     //処理を抜ける
                }
                UpdateExpand(tn, inTag);
            }
        }

        //コントロールのタグを元にコンボボックスを取得
        private ComboBox GetComboBox(string tag)
        {
            // Looks only at direct children of flowLayoutPanel1, skipping controls with no Tag. If
            // several share the tag the last one wins, and null is returned when none match. The
            // cast fails with InvalidCastException if the matching control is not a ComboBox.
            ComboBox cmb_Obj = null;
            for (int j = 0; j < flowLayoutPanel1.Controls.Count; j++)
            {
                if (flowLayoutPanel1.Controls[j].Tag != null)
                {
                    if (flowLayoutPanel1.Controls[j].Tag.ToString() == tag)
                    {
                        cmb_Obj = (ComboBox)flowLayoutPanel1.Controls[j];
                    }
                }
            }
            return cmb_Obj;
        }

        private void myComboBoxes_SelectedIndexChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.ComboBox myobj = sender as ComboBox;

            if (myobj != null)
            {
                // Choosing a large category refills the middle combo (1017) with the children of
                // "カテゴリ\\<large>", e.g. "カテゴリ\\１年".
                if (myobj.Tag.ToString() == "1030") //（大）個の判定
                {
                    //（大）選択時は、その下に属する中の選択肢を格納
                    ComboBox cmb_Chu = GetComboBox("1017");

                    string strPath = "カテゴリ\\" + myobj.Text;
                    string[] itemlist = GetTreeItems(strPath);
                    // Clearing first keeps items of the previously chosen large category from
                    // staying in the list.
                    cmb_Chu.Items.Clear();
                    cmb_Chu.Items.AddRange(itemlist);

                    //選択対象がない場合は（中）の名前をクリア
                    if (itemlist.Length == 0)
                    {
                        // With no children the leftover text is blanked, so a stale middle
                        // category is not saved.
                        cmb_Chu.Text = null;
                    }

                    //ツリービュー表示の場合は、表示ツリーの項目を選択
                    TreeNode tNode = treeView_Categories.Nodes[0];
                    TreeNode tn = GetTreeNode(tNode, strPath);
                    // Load_F keeps the tree selection and focus unchanged while Load is still
                    // building controls.
                    if (tn != null && Load_F == false)
                    {
                        treeView_Categories.Select();
                        treeView_Categories.SelectedNode = tn;      //該当ノードを選択 
                        treeView_Categories.Focus();                //ツリービューにフォーカスを移す
                    }
                }

                if (myobj.Tag.ToString() == "1017")	//（中）個の判定
                {
                    // The path is built from the large combo's text plus this combo's text, then
                    // used to refill the small combo.
                    string strPath = "カテゴリ\\";

                    ComboBox cmb_Dai = GetComboBox("1030");
                    if (cmb_Dai.Items.Count > 0)//選択肢がないと表示が123海の場合がある
                    {
                        strPath = strPath + cmb_Dai.Text;
                    }
                    strPath = strPath + "\\" + myobj.Text;

                    // Despite the variable name, this is the combo tagged 1018, the next level
                    // down.
                    ComboBox cmb_Chu = GetComboBox("1018");

                    string[] itemlist = GetTreeItems(strPath);
                    cmb_Chu.Items.Clear();
                    cmb_Chu.Items.AddRange(itemlist);

                    if (itemlist.Length == 0)
                    {
                        cmb_Chu.Text = null;
                    }
                }

                if (myobj.Tag.ToString() == "1018")		//（小）個の判定
                {
                    // Unlike the other branches, this one checks for null, so it does nothing when
                    // no extra-small combo was created.
                    ComboBox cmb_Cho = GetComboBox("1019");
                    if (cmb_Cho != null)
                    {
                        string strPath = "カテゴリ\\";

                        ComboBox cmb_Dai = GetComboBox("1030");
                        if (cmb_Dai.Items.Count > 0)
                        {
                            strPath = strPath + cmb_Dai.Text;
                        }

                        ComboBox cmb_Chu = GetComboBox("1017");
                        if (cmb_Chu.Items.Count > 0)
                        {
                            strPath = strPath + "\\" + cmb_Chu.Text;
                        }

                        // For example large "１年", middle "１．正の数・負の数" and small "章末" give
                        // "カテゴリ\\１年\\１．正の数・負の数\\章末".
                        strPath = strPath + "\\" + myobj.Text;
                        string[] itemlist = GetTreeItems(strPath);
                        cmb_Cho.Items.Clear();
                        cmb_Cho.Items.AddRange(itemlist);

                        if (itemlist.Length == 0)
                        {
                            cmb_Cho.Text = null;
                        }
                    }
                }
            }
        }
        private void UserControl_MakeQuestion_Load(object sender, EventArgs e)
        {
            Load_F = true;
            strKyokaID = ClsDB.GetKyokaID();
            // Runs before any dynamic control is added, so only the designer controls are passed
            // to ClsWindowsSize.FontSizeChange.
            FontSizeChanges();

            //カテゴリのツリー
            string strPath = ClsDB.GetSettings("RootFolder") + "\\" + strKyokaID + "\\question_category.xml";
            // Tree file path is "<RootFolder>\\<subject ID>\\question_category.xml"; ClsXml
            // exposes the parsed tree as TNode.
            ClsXml cs = new ClsXml(strPath);
            // Removes the sample nodes set up in InitializeComponent so only the XML tree remains.
            treeView_Categories.Nodes.Clear();
            treeView_Categories.Nodes.Add(cs.TNode);
            treeView_Categories.Nodes[0].Expand();

            //登録する項目のコントロールを作成
            DataTable dtbl = ClsDB.GetDataSetPropatys(strKyokaID);
            // All arrays are sized to every property row and indexed by row number, so rows
            // skipped below leave null entries.
            int propertyCount = dtbl.Rows.Count;
            myLabels = new Label[propertyCount];
            myTextBoxes = new TextBox[propertyCount];
            myComboBoxes = new ComboBox[propertyCount];
            myFlowPanels = new FlowLayoutPanel[propertyCount];
            myRadioButtons = new RadioButton[propertyCount, 10];
            myChekBoxes = new CheckBox[propertyCount, 10];

            for (int i = 0; i < propertyCount; i++)
            {
                string thisID = dtbl.Rows[i]["id"].ToString();
                string inputMethod = dtbl.Rows[i]["input_method"].ToString();

                //登録対象外の項目は作らない
                if (dtbl.Rows[i]["regist"].ToString() != "1")
                {
                    // Rows whose regist column is not "1" get no label and no control.
                    continue;
                }

                // A label is added for every registered row; an input_method other than 1, 2, 3 or
                // 4 leaves the label with no control after it.
                myLabels[i] = new Label();
                myLabels[i].Name = "myLabel" + i.ToString();
                myLabels[i].Text = "●" + dtbl.Rows[i]["memo"].ToString() + "：";
                myLabels[i].AutoSize = true;
                myLabels[i].Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
                myLabels[i].Anchor = AnchorStyles.None;
                this.flowLayoutPanel1.Controls.Add(myLabels[i]);
                // No flow break after the label, so its input stays on the same line; each input
                // control sets the break that ends the line.
                this.flowLayoutPanel1.SetFlowBreak(myLabels[i], false);

                //テキストボックス
                if (inputMethod == "1")
                {
                    myTextBoxes[i] = new TextBox();
                    // The row id in Tag is what GetControl and GetComboBox match against.
                    myTextBoxes[i].Tag = thisID;
                    myTextBoxes[i].Name = "myTextBox" + i.ToString();
                    myTextBoxes[i].Size = new System.Drawing.Size(220, 19);
                    myTextBoxes[i].Anchor = AnchorStyles.None;
                    this.flowLayoutPanel1.Controls.Add(myTextBoxes[i]);
                    this.flowLayoutPanel1.SetFlowBreak(myTextBoxes[i], true);
                }

                //選択肢（ラジオボタン）・チェックボックス（FlowLayoutPanelに格納）
                if (inputMethod == "2" || inputMethod == "4")
                {
                    // Radio buttons and check boxes go into a nested panel, which is why
                    // GetControl and SetRyoikiRadioButton look one level down into FlowLayoutPanel
                    // children.
                    myFlowPanels[i] = new FlowLayoutPanel();
                    myFlowPanels[i].Name = "myFlowPanel" + i.ToString();
                    myFlowPanels[i].AutoSize = true;
                    myFlowPanels[i].Tag = thisID;
                    myFlowPanels[i].Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
                    myFlowPanels[i].Anchor = AnchorStyles.None;

                    //選択肢のないチェックボックスは、問題メンテナンスと同じくチェックで「1」
                    string strOption = dtbl.Rows[i]["input_option"].ToString();
                    // A check box row with no options gets a single box labelled "1", so
                    // GetControl returns "1" when it is checked.
                    if (inputMethod == "4" && strOption.Length == 0)
                    {
                        strOption = "1";
                    }
                    // Options are separated by "|", e.g. "A|B|C" gives three buttons in the order
                    // listed.
                    string[] optionList = strOption.Split('|');
                    for (int j = 0; j < optionList.Length; j++)
                    {
                        ButtonBase myButton;
                        // Radio buttons sharing one nested panel form one exclusive group, since
                        // Windows Forms groups them by container.
                        if (inputMethod == "2")
                        {
                            myRadioButtons[i, j] = new RadioButton();
                            myRadioButtons[i, j].Name = "myRadioButton" + i.ToString() + "-" + j.ToString();
                            myButton = myRadioButtons[i, j];
                        }
                        else
                        {
                            myChekBoxes[i, j] = new CheckBox();
                            myChekBoxes[i, j].Name = "myChekBoxes" + i.ToString() + "-" + j.ToString();
                            myButton = myChekBoxes[i, j];
                        }
                        myButton.AutoSize = true;
                        myButton.Tag = thisID;
                        myButton.Text = optionList[j];
                        myButton.UseVisualStyleBackColor = true;
                        myFlowPanels[i].Controls.Add(myButton);
                    }
                    this.flowLayoutPanel1.Controls.Add(myFlowPanels[i]);
                    this.flowLayoutPanel1.SetFlowBreak(myFlowPanels[i], true);
                }

                //ドロップダウンリスト（大＝1030／中＝1017／小＝1018／超小＝1019 はカテゴリから）
                if (inputMethod == "3")
                {
                    myComboBoxes[i] = new ComboBox();
                    myComboBoxes[i].Tag = thisID;
                    myComboBoxes[i].Name = "myComboBoxes" + i.ToString();
                    myComboBoxes[i].Size = new System.Drawing.Size(220, 20);
                    // The large combo is filled from the root's children, and the other three
                    // category combos start empty until the level above them changes. Every other
                    // combo takes its items from input_option.
                    if (thisID == "1030")
                    {
                        myComboBoxes[i].Items.AddRange(GetTreeItems("カテゴリ"));
                    }
                    else if (thisID != "1017" && thisID != "1018" && thisID != "1019")
                    {
                        myComboBoxes[i].Items.AddRange(dtbl.Rows[i]["input_option"].ToString().Split('|'));
                    }
                    // Every combo shares one handler; it acts only on the category tags.
                    myComboBoxes[i].SelectedIndexChanged += new System.EventHandler(myComboBoxes_SelectedIndexChanged);
                    this.flowLayoutPanel1.Controls.Add(myComboBoxes[i]);
                    this.flowLayoutPanel1.SetFlowBreak(myComboBoxes[i], true);
                }
            }
            Load_F = false;
        }

        private void UserControl_MakeQuestion_Leave(object sender, EventArgs e)
        {
        }
        #endregion

        //表示形式選択コンボボックス
        private void comboBox_Style_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            object unit;
            unit = Microsoft.Office.Interop.Word.WdUnits.wdSection;
            object missing = System.Reflection.Missing.Value;
            object count = 1;

            // The cases match the three items in comboBox_Style; any other text does nothing.
            switch (comboBox_Style.Text)
            {
                case "問題":
                    // Unsplits the window and moves to the start of the whole story, i.e. the
                    // first section.
                    Globals.ThisAddIn.Application.ActiveWindow.Split = false;
                    unit = Microsoft.Office.Interop.Word.WdUnits.wdStory;
                    Globals.ThisAddIn.Application.Selection.HomeKey(ref unit, ref missing);
                    break;
                case "解答":
                    Globals.ThisAddIn.Application.ActiveWindow.Split = false;
                    unit = Microsoft.Office.Interop.Word.WdUnits.wdStory;
                    Globals.ThisAddIn.Application.Selection.HomeKey(ref unit, ref missing);
                    // Same as the question view, then one section forward to reach the next
                    // section.
                    Globals.ThisAddIn.Application.ActiveWindow.Selection.GoToNext(Microsoft.Office.Interop.Word.WdGoToItem.wdGoToSection);
                    break;
                case "問題/解答":
                    // Steps back a section, splits the window, then steps forward a section, so
                    // the selection ends one section further on than it was before the split.
                    Globals.ThisAddIn.Application.ActiveWindow.Selection.GoToPrevious(Microsoft.Office.Interop.Word.WdGoToItem.wdGoToSection);
                    Globals.ThisAddIn.Application.ActiveWindow.Split = true;
                    Globals.ThisAddIn.Application.ActiveWindow.Selection.GoToNext(Microsoft.Office.Interop.Word.WdGoToItem.wdGoToSection);
                    break;
            }
        }

        /// <summary>
        /// Resets all four category combos before applying the clicked node's path. Each reset
        /// raises SelectedIndexChanged, which refills or clears the lower combos.
        /// </summary>
        private void treeView_Categories_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            //大＝1030／中＝1017／小＝1018／超小＝1019

            try
            {
                //ツリー項目選択と同時に既存の選択肢を未選択に
                ComboBox cbo;

                cbo = GetComboBox("1030");
                cbo.SelectedIndex = -1;

                cbo = GetComboBox("1017");
                cbo.SelectedIndex = -1;

                cbo = GetComboBox("1018");
                cbo.SelectedIndex = -1;

                cbo = GetComboBox("1019");
                cbo.SelectedIndex = -1;
            }
            catch
            {
            }

            SetCategryPullDown(e.Node.FullPath);
        }

        private void SetCategryPullDown(string strFullPath)
        {
            //fullpathの区切りを'\'から'|'に変更
            string strTest = strFullPath;
            // FullPath separators become "|", then split, e.g. "カテゴリ\\１年\\２．文字の式" gives ["カテゴリ",
            // "１年", "２．文字の式"]; element 0 is the root and is skipped.
            strTest = strTest.Replace(@"\", "|");
            //fullpathの区切りの'|'を基準に配列に格納
            string[] ss = strTest.Split('|');

            //配列の数だけ繰り替えし、ひとつめは「カテゴリ」なので、それ意外

            ComboBox cmbObj;
            //大繰り返し
            for (int i = 1; i < ss.Length; i++)
            {
                // Order matters: setting the large combo fires its handler, which fills the middle
                // combo before case 2 looks up an index in it. Segments beyond the fourth are
                // ignored.
                switch (i)
                {
                    case 1:
                        cmbObj = GetComboBox("1030");
                        //null チェック
                        if (cmbObj != null)
                        {
                            // A segment missing from the items gives -1, which clears the
                            // selection.
                            cmbObj.SelectedIndex = GetComboIndex(cmbObj, ss[i]);			//大カテゴリーのコンボボックス
                        }
                        break;
                    case 2:
                        cmbObj = GetComboBox("1017");
                        //null チェック
                        if (cmbObj != null)
                        {
                            cmbObj.SelectedIndex = GetComboIndex(cmbObj, ss[i]);			//中カテゴリーのコンボボックス
                        }
                        break;
                    case 3:
                        cmbObj = GetComboBox("1018");
                        //null チェック
                        if (cmbObj != null)
                        {
                            cmbObj.SelectedIndex = GetComboIndex(cmbObj, ss[i]);			//小カテゴリーのコンボボックス
                        }
                        break;
                    case 4:
                        cmbObj = GetComboBox("1019");
                        //null チェック
                        if (cmbObj != null)
                        {
                            cmbObj.SelectedIndex = GetComboIndex(cmbObj, ss[i]);			//超小カテゴリーのコンボボックス
                        }
                        break;
                }
            }
        }

        //ツリーの項目からコンボボックスのインデックスを求める
        private int GetComboIndex(ComboBox iComb, string strCategory)
        {
            // Returns the index of the last item whose text equals strCategory, or -1 if none
            // does.
            int ret = -1;
            for (int j = 0; j < iComb.Items.Count; j++)
            {
                if (iComb.Items[j].ToString() == strCategory)
                {
                    ret = j;
                }
            }
            return ret;
        }
        //データベースへ登録
        private void button_DBSave_Click(object sender, EventArgs e)
        {
            //単元入力チェック
            int iret = NyuryokuCheck();
            // NyuryokuCheck returns 0 when both checks pass and -1 otherwise; any non-zero value
            // stops here, and it has already shown its message.
            if (iret != 0)	//入力チェックOKなら0以外を返す
            {
                return;
            }
            else
            {

                string strMsg = "データベースに登録しますか？";
                DialogResult dialogResult = MessageBox.Show(strMsg, "確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.No)
                {
                    return;
                }

                // The wait cursor plus Refresh makes the control repaint before the long backup
                // and save start.
                Cursor.Current = Cursors.WaitCursor;
                this.Refresh();

                // Cleared so that only this save run can set it; the failure path reads it to
                // decide whether files must be restored.
                Globals.ThisAddIn.OverWrite_F = false;

                //
                //                データベース退避
                //
                string Project_Path, SDF_Src, TempFolder, SDF_Dest;
                try
                {
                    //退避するSDFファイルのパス
                    Project_Path = ClsDB.GetSysavelRoot();
                    // Live database is "<GetSysavelRoot>\\...\\<subject ID>\\Repository.sdf"; the
                    // backup goes to "<TempFolder>\\BACK\\<subject ID>\\Repository.sdf".
                    SDF_Src = Project_Path + "\\keirinkanHS\\" + strKyokaID + "\\Repository.sdf"; //常時保存用

                    //退避先パス生成
                    TempFolder = ClsDB.GetSettings("TempFolder") + "\\BACK\\" + strKyokaID;
                    SDF_Dest = TempFolder + "\\Repository.sdf";      //一時保存用

                    //退避先フォルダーがなければ作成
                    if (System.IO.Directory.Exists(TempFolder) == false)
                    {
                        System.IO.Directory.CreateDirectory(TempFolder);
                    }

                    //退避先へコピー
                    System.IO.File.Copy(SDF_Src, SDF_Dest, true);
                }
                catch
                {
                    MessageBox.Show("DB退避エラーが発生しました！");
                    // If backing up fails the method ends here, so SaveQuestion never runs without
                    // a copy to restore from.
                    return;
                }

                treeView_Categories.Visible = false;

                // A return of 0 means success; -9 returns without restoring or a message; any
                // other value restores the backup and reports failure.
                int rtn = ClsWord.SaveQuestion(strPanelName);

                treeView_Categories.Visible = true;

                Cursor.Current = Cursors.Default;

                if (rtn == 0)
                {
                    // Marks the active document as unmodified after a successful save.
                    Globals.ThisAddIn.Application.ActiveDocument.Saved = true;		//未保存なのにサムネール作成してしまっていた問題解消
                    //301の分数式問題のように２段処理をした場合は確認メッセージを出さない

                    if (Globals.ThisAddIn.Sushiki30_F == true)
                    {
                        //302用の登録完了メッセージ
                        Form_QuestionSavedMess dlg_QuestionSaved = new Form_QuestionSavedMess();
                        dlg_QuestionSaved.ShowDialog();
                        // The flag is reset so the next save shows the plain message unless it is
                        // set again.
                        Globals.ThisAddIn.Sushiki30_F = false;
                    }
                    else
                    {
                        string sMessage = "問題をデータベースに登録しました！";
                        MessageBox.Show(sMessage);
                    }
                }
                else
                {
                    if (rtn == -9)
                    {
                        // On -9 the method returns without copying the backup back.
                        return;
                    }
                    //
                    //エラー発生時はもとのSDFファイルに戻す
                    //Project_Path,SDF_Src,TempFolder,SDF_Destへ退避していたファイルを支障ないタイミングでもとへもどす
                    //
                    try
                    {
                        //退避するSDFファイルのパス
                        Project_Path = ClsDB.GetSysavelRoot();
                        // Rebuilds the same two paths as the backup step, then copies the backup
                        // over the live database.
                        SDF_Src = Project_Path + "\\keirinkanHS\\" + strKyokaID + "\\Repository.sdf"; //常時保存用

                        //退避先パス生成
                        TempFolder = ClsDB.GetSettings("TempFolder") + "\\BACK\\" + strKyokaID;
                        SDF_Dest = TempFolder + "\\Repository.sdf";      //一時保存用

                        //退避したファイルで上書き
                        System.IO.File.Copy(SDF_Dest, SDF_Src, true);
                    }
                    catch
                    {
                        MessageBox.Show("DB退避エラーが発生しました！");
                        return;
                    }

                    // When SaveQuestion has set OverWrite_F, the question files were overwritten
                    // even though registration failed, so the files kept under TempFolder\\BACK
                    // are copied back.
                    if (Globals.ThisAddIn.OverWrite_F == true)
                    {
                        //常時保存とキャビネットの同じファイル名のファイルを置き換える
                        //（エラーでデータ登録できなかった場合でもファイル書換えだけは実施した状態だった）
                        try
                        {
                            //置き換える元問題のファイル名
                            string strFileName = Globals.ThisAddIn.OverWrite_ID;

                            //置き換え先のフォルダーのパスを組み立て
                            string strKyokaFolder = ClsDB.GetPathName(strKyokaID, "question", true);		//常時保存（index=Ture）のほうで求める
                            // The year folder comes from the third character of the ID plus "000",
                            // e.g. "AB7123" gives "7000"; an ID shorter than three characters
                            // throws and is reported by the outer catch.
                            string strNendo = strFileName.Substring(2, 1) + "000";
                            string strPath = strKyokaFolder + "\\" + strNendo;

                            string strTempFile;
                            string strTmpFileName;
                            string strNewPath;
                            string strUser = System.Environment.UserDomainName + "\\" + System.Environment.UserName;

                            //キャビネットファイルのあるフォルダを取得することでキャビネットファイル＋（グラフ、線対称、相似、拡大、縮小）も含めて修正前のファイルを取得できる。
                            string queDir = ClsDB.GetSettings("TempFolder") + "\\BACK";
                            // Picks up every file named "<ID>-*" in the backup folder, so all
                            // files saved under that ID are restored together.
                            string[] tmpQue = System.IO.Directory.GetFiles(queDir + @"\", strFileName + "-*");
                            foreach (string tmpFile in tmpQue)
                            {
                                //上書き対象のファイルパスを生成
                                try
                                {
                                    strTmpFileName = Path.GetFileName(tmpFile);		//置き換え元のテンポラリのパス
                                    strNewPath = strPath + "\\" + strTmpFileName;	//置き換え先

                                    //置き換える元（strTempFile)を置き換え先へ(strNewPath)
                                    System.IO.File.Copy(tmpFile, strNewPath, true);
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }

                    // Shown after any restore attempt, whether or not the file restore succeeded.
                    MessageBox.Show("問題の登録に失敗しました！");
                }
            }
        }

        //単元入力チェック
        public int NyuryokuCheck()
        {
            // Both checks always run, so two messages can appear, and focus ends on the control of
            // the last failed check.
            int iret = 0;

            //単元をチェック
            ComboBox cmbObj = GetComboBox("1030");

            if (cmbObj.Text.Length == 0)
            {
                MessageBox.Show("科目を選択してください！");
                cmbObj.Focus();
                iret = -1;
            }

            //難易度
            string strDif = GetControl("1022");

            // GetControl gives null when the difficulty control has no checked option or empty
            // text.
            if (strDif == null)
            {
                MessageBox.Show("難易度を選択してください！");
                flowLayoutPanel1.Focus();
                iret = -1;
            }
            return iret;
        }

        //コントロールのタグから内容を取得
        private string GetControl(string strinTag)
        {
            //***** コンボ以外は結構自信がない・・・・ *****
            string conValue = null;
            // Matches controls by Tag. The type is recognised by the short type name after the
            // last dot, so only exact TextBox, ComboBox, FlowLayoutPanel, CheckBox and RadioButton
            // types are read.
            string conTag = null;
            string retValue = null;

            //フローレイアウトにあるコントロールを修正
            FlowLayoutPanel iList = GetFlowPanel();

            // Any exception, such as a recognised control with a null Tag, ends the scan, and
            // whatever value was found so far is returned.
            try
            {
                //リストに配置されているコントロールの種類に応じてValueを求めなおす
                foreach (Control conPan in iList.Controls)
                {
                    //コントロールのタイプを取得
                    //
                    string strControlName = conPan.GetType().ToString();
                    strControlName = strControlName.Substring(strControlName.LastIndexOf(".") + 1);

                    switch (strControlName)
                    {
                        case "TextBox":     //テキストボックスだったら
                            TextBox tB = (TextBox)conPan;
                            conTag = tB.Tag.ToString();
                            conValue = tB.Text;				//表示している値を取得

                            if (strinTag == conTag)
                            {
                                // An empty text leaves the result unchanged, so an empty field
                                // gives null rather than "".
                                if (conValue.Length > 0) retValue = conValue;
                            }
                            break;

                        case "ComboBox":     //コンボボックスだったら
                            ComboBox cB = (ComboBox)conPan;
                            conTag = cB.Tag.ToString();
                            conValue = cB.Text;				//表示している値を取得

                            if (strinTag == conTag)
                            {
                                if (conValue.Length > 0) retValue = conValue;
                            }
                            break;

                        case "FlowLayoutPanel":

                            foreach (Control ctlPan in conPan.Controls)
                            {
                                strControlName = ctlPan.GetType().ToString();
                                strControlName = strControlName.Substring(strControlName.LastIndexOf(".") + 1);
                                switch (strControlName)
                                {
                                    case "CheckBox":     //チェックボックスだったら
                                        CheckBox cB2 = (CheckBox)ctlPan;
                                        conValue = cB2.Text;				//表示している値を取得
                                        conTag = cB2.Tag.ToString();
                                        if (strinTag == conTag)
                                        {
                                            if (cB2.Checked == true)
                                            {
                                                // With several boxes checked for one tag, the last
                                                // one in order wins, e.g. options A, B, C with A and
                                                // C checked gives "C".
                                                retValue = conValue;
                                            }
                                        }

                                        break;
                                    case "RadioButton":     //ラジオボタンだったら
                                        RadioButton rb = (RadioButton)ctlPan;
                                        conValue = rb.Text;
                                        conTag = rb.Tag.ToString();
                                        if (strinTag == conTag)
                                        {
                                            if (rb.Checked == true)
                                            {
                                                retValue = conValue;
                                            }
                                        }
                                        break;
                                }
                            }
                            break;
                    }
                }
            }
            catch
            {
            }
            // Null when no control carries the tag or none of them holds a value.
            return retValue;
        }

        //名前を付けて保存
        private void buttonSaveAs_Click(object sender, EventArgs e)
        {
            //                
            //                名前を付けて保存
            //

            //一時変数に格納
            string strOrginalFile = Globals.ThisAddIn.Application.ActiveDocument.Name;

            //保存するファイルパスの初期値を生成
            string strFolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            // The proposed file is a placeholder name in the user's Personal (Documents) folder.
            string strBaseFile = strFolderPath + @"\名前を付けてください.docx";

            //ファイル指定ダイアログのパラメータを設定
            saveFileDialog1.DefaultExt = ".docx";
            saveFileDialog1.Filter = "Word文書ファイル|*.docx";
            saveFileDialog1.FileName = strBaseFile;
            saveFileDialog1.InitialDirectory = strFolderPath;
            saveFileDialog1.RestoreDirectory = true;

            //ファイル指定ダイアログを開く
            DialogResult result = saveFileDialog1.ShowDialog();

            if (result == DialogResult.OK)
            {
                //名前を付けて保存（ファイル指定ダイアログで指定した場所＆ファイル名で保存）
                object sFile = saveFileDialog1.FileName;
                object misValue = System.Reflection.Missing.Value;
                // Only the file name is given; Missing leaves the other SaveAs parameters at
                // Word's defaults. After this call the active document carries the new name, which
                // is why the original name was captured first.
                Globals.ThisAddIn.Application.ActiveDocument.SaveAs(ref sFile,
                    ref misValue, ref misValue, ref misValue, ref misValue,
                    ref misValue, ref misValue, ref misValue, ref misValue,
                    ref misValue, ref misValue, ref misValue, ref misValue,
                    ref misValue, ref misValue, ref misValue);

                //一時フォルダに元のファイル名で保存し直す
                string strTmpFolder = ClsDB.GetSettings("TempFolder");
                string strPath = strTmpFolder + @"\" + strOrginalFile;

                sFile = strPath;
                // The flag is set before the second SaveAs call.
                Globals.ThisAddIn.DocumentSave_F = true;

                misValue = System.Reflection.Missing.Value;
                // Saving again under the original name in the temp folder makes the active
                // document point back there, while the copy the user chose stays on disk.
                Globals.ThisAddIn.Application.ActiveDocument.SaveAs(ref sFile,
                    ref misValue, ref misValue, ref misValue, ref misValue,
                    ref misValue, ref misValue, ref misValue, ref misValue,
                    ref misValue, ref misValue, ref misValue, ref misValue,
                    ref misValue, ref misValue, ref misValue);

                MessageBox.Show("Word文書として保存しました。");
            }
            // The dialog is disposed at the end of every click, whether or not OK was pressed.
            saveFileDialog1.Dispose();
        }

        private void FontSizeChanges()
        {
            //
            //          フォントサイズ自動調整
            //
            float dpiX;
            float dpiY;
            // The Graphics object is only used to read the DPI and is disposed at once.
            Graphics graphics = this.CreateGraphics();
            dpiX = graphics.DpiX;
            dpiY = graphics.DpiY;
            graphics.Dispose();

            // Scales a 9-point base size inversely with horizontal DPI, e.g. 120 DPI gives 9 × 96
            // / 120 = 7.2 points.
            float fNewSize = 9.0f * (96.0f / dpiX);

            // At 96 DPI no font is changed; otherwise each direct child control is passed to
            // ClsWindowsSize.FontSizeChange.
            if (dpiX != 96)
            {
                foreach (Control ctlPan in this.Controls)
                {
                    ClsWindowsSize.FontSizeChange(ctlPan, fNewSize);
                }
            }
        }

        private void ReadRyoikiJyoho()
        {
            //教科フォルダのパス取得
            string Project_Path = ClsDB.GetSysavelRoot();
            string strKyokaPath = Project_Path + "\\keirinkanHS\\" + strKyokaID;
            // Reads "Ryoiki_question_category.xml" from the subject folder under GetSysavelRoot.
            string strRyo = strKyokaPath + "\\" + "Ryoiki_question_category.xml";

            // When the file is missing strRyoiki keeps its previous value, which is null until a
            // read succeeds.
            if (File.Exists(strRyo))
            {
                //テキストファイル読込み

                using (StreamReader sr = new StreamReader(strRyo,
                       System.Text.Encoding.GetEncoding("shift_jis")))
                {
                    // 末尾まで読み込む
                    strRyoiki = sr.ReadToEnd();
                }
            }
        }

        //範囲情報からRyoikiを抜き出し

        private string GetRyoiki(string strText)
        {
            int i = 0;
            string strRet = null;

            // Takes the first occurrence of strText; i > 0 skips a match at index 0 as well as no
            // match.
            i = strRyoiki.IndexOf(strText);
            if (i > 0)
            {
                // Looks at the 25 characters before the match, skips "Ryoiki" plus two more
                // characters, and returns text up to the next quote. For a window such as `<nodes
                // Ryoiki="R1" text="`, IndexOf gives 7, 7 + 8 = 15 starts at "R1", and the quote
                // at offset 2 gives "R1".
                string ss = strRyoiki.Substring(i - 25, 25);
                string ss2 = ss.Substring(ss.IndexOf("Ryoiki") + 8);
                int iAt = ss2.IndexOf('"');

                strRet = ss2.Substring(0, iAt);

            }


            return strRet;
        }

        /// <summary>
        /// Checks every radio button, in any nested panel, whose Text equals the argument; the
        /// argument is compared with the button text, not its Tag.
        /// </summary>
        private void SetRyoikiRadioButton(string strinTag)
        {
            //***** コンボ以外は結構自信がない・・・・ *****
            string conValue = null;

            //フローレイアウトにあるコントロールを修正
            FlowLayoutPanel iList = GetFlowPanel();
            try
            {
                //リストに配置されているコントロールの種類に応じてValueを求めなおす
                foreach (Control conPan in iList.Controls)
                {
                    //目標順序コントロールのタイプを取得
                    //
                    string strControlName = conPan.GetType().ToString();
                    strControlName = strControlName.Substring(strControlName.LastIndexOf(".") + 1);

                    switch (strControlName)
                    {
                        case "FlowLayoutPanel":
                            foreach (Control ctlPan in conPan.Controls)
                            {
                                strControlName = ctlPan.GetType().ToString();
                                strControlName = strControlName.Substring(strControlName.LastIndexOf(".") + 1);

                                switch (strControlName)
                                {
                                    case "RadioButton":     //ラジオボタンだったら
                                        RadioButton cB = (RadioButton)ctlPan;

                                        //表示している値を取得
                                        conValue = cB.Text;

                                        //表示値が指定値と一致したら
                                        if (strinTag == conValue)
                                        {
                                            // Checking a button unchecks the others in the same
                                            // nested panel, because they form one group.
                                            cB.Checked = true;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            catch
            {
            }
        }
    }
}
