namespace CalriTix.UserForms
{
    partial class Form_QuestionMentenance
    {
        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_QuestionMentenance));
            this.panel1 = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.comboBox_DataSelect = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox_TitleSearch = new System.Windows.Forms.TextBox();
            this.button_Search = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.panel2 = new System.Windows.Forms.Panel();
            this.treeView_Categories = new System.Windows.Forms.TreeView();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.buttonKensaku = new System.Windows.Forms.Button();
            this.button_Clear = new System.Windows.Forms.Button();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.問題削除ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panelA = new System.Windows.Forms.Panel();
            this.buttonOpenWord = new System.Windows.Forms.Button();
            this.buttonCsvIn = new System.Windows.Forms.Button();
            this.buttonCsvOut = new System.Windows.Forms.Button();
            this.buttonPreview = new System.Windows.Forms.Button();
            this.panelB = new System.Windows.Forms.Panel();
            this.buttonAllSel = new System.Windows.Forms.Button();
            this.buttonAllClear = new System.Windows.Forms.Button();
            this.buttonListAdd = new System.Windows.Forms.Button();
            this.dataGridView2 = new System.Windows.Forms.DataGridView();
            this.panelDB = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label24 = new System.Windows.Forms.Label();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxK1001 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxK1003 = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxK1004 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBoxK1005 = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.comboBoxK1006 = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxK1007 = new System.Windows.Forms.TextBox();
            this.labelK1008 = new System.Windows.Forms.Label();
            this.textBoxK1008 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxK1010 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.comboBoxK1011 = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.textBoxK1012 = new System.Windows.Forms.TextBox();
            this.labelK1016 = new System.Windows.Forms.Label();
            this.textBoxK1016 = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.textBoxK1021 = new System.Windows.Forms.TextBox();
            this.labelK1002 = new System.Windows.Forms.Label();
            this.comboBoxK1002 = new System.Windows.Forms.ComboBox();
            this.labelK1030 = new System.Windows.Forms.Label();
            this.comboBoxK1030 = new System.Windows.Forms.ComboBox();
            this.labelK1017 = new System.Windows.Forms.Label();
            this.comboBoxK1017 = new System.Windows.Forms.ComboBox();
            this.labelK1018 = new System.Windows.Forms.Label();
            this.comboBoxK1018 = new System.Windows.Forms.ComboBox();
            this.labelK1019 = new System.Windows.Forms.Label();
            this.comboBoxK1019 = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.comboBoxK1022 = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.textBoxK1025 = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.textBoxK1026 = new System.Windows.Forms.TextBox();
            this.label22 = new System.Windows.Forms.Label();
            this.textBoxK1027 = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.textBoxK1028 = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.textBoxFilename = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.textBoxMyflg = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.textBoxCategoryCode = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonUpdate = new System.Windows.Forms.Button();
            this.buttonUpdateAll = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.panelA.SuspendLayout();
            this.panelB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).BeginInit();
            this.panelDB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.flowLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.button_Search);
            this.panel1.Controls.Add(this.textBox_TitleSearch);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.comboBox_DataSelect);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1180, 34);
            this.panel1.TabIndex = 0;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(8, 11);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(29, 12);
            this.label8.TabIndex = 0;
            this.label8.Text = "教科";
            // 
            // comboBox_DataSelect
            // 
            this.comboBox_DataSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_DataSelect.FormattingEnabled = true;
            this.comboBox_DataSelect.Location = new System.Drawing.Point(44, 7);
            this.comboBox_DataSelect.Name = "comboBox_DataSelect";
            this.comboBox_DataSelect.Size = new System.Drawing.Size(160, 20);
            this.comboBox_DataSelect.TabIndex = 1;
            this.comboBox_DataSelect.SelectedIndexChanged += new System.EventHandler(this.comboBox_DataSelect_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(222, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "タイトル検索";
            // 
            // textBox_TitleSearch
            // 
            this.textBox_TitleSearch.Location = new System.Drawing.Point(300, 7);
            this.textBox_TitleSearch.Name = "textBox_TitleSearch";
            this.textBox_TitleSearch.Size = new System.Drawing.Size(300, 19);
            this.textBox_TitleSearch.TabIndex = 3;
            // 
            // button_Search
            // 
            this.button_Search.Location = new System.Drawing.Point(606, 4);
            this.button_Search.Name = "button_Search";
            this.button_Search.Size = new System.Drawing.Size(80, 26);
            this.button_Search.TabIndex = 4;
            this.button_Search.Text = "検索";
            this.button_Search.UseVisualStyleBackColor = true;
            this.button_Search.Click += new System.EventHandler(this.button_Search_Click_1);
            // 
            // splitContainer1
            // 
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer3);
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 34);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Size = new System.Drawing.Size(1180, 726);
            this.splitContainer1.SplitterDistance = 330;
            this.splitContainer1.TabIndex = 1;
            // 
            // splitContainer2
            // 
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.panel2);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.panel3);
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Size = new System.Drawing.Size(330, 726);
            this.splitContainer2.SplitterDistance = 260;
            this.splitContainer2.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.treeView_Categories);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(330, 260);
            this.panel2.TabIndex = 0;
            // 
            // treeView_Categories
            // 
            this.treeView_Categories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView_Categories.ImageIndex = 0;
            this.treeView_Categories.ImageList = this.imageList1;
            this.treeView_Categories.Location = new System.Drawing.Point(0, 0);
            this.treeView_Categories.Name = "treeView_Categories";
            this.treeView_Categories.SelectedImageIndex = 1;
            this.treeView_Categories.Size = new System.Drawing.Size(330, 260);
            this.treeView_Categories.TabIndex = 0;
            this.treeView_Categories.HideSelection = false;
            this.treeView_Categories.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_Categories_NodeMouseClick);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.flowLayoutPanel1);
            this.panel3.Controls.Add(this.button_Clear);
            this.panel3.Controls.Add(this.buttonKensaku);
            this.panel3.Controls.Add(this.label7);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(330, 462);
            this.panel3.TabIndex = 0;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(4, 9);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(53, 12);
            this.label7.TabIndex = 0;
            this.label7.Text = "検索条件";
            // 
            // buttonKensaku
            // 
            this.buttonKensaku.Location = new System.Drawing.Point(170, 3);
            this.buttonKensaku.Name = "buttonKensaku";
            this.buttonKensaku.Size = new System.Drawing.Size(70, 26);
            this.buttonKensaku.TabIndex = 1;
            this.buttonKensaku.Text = "検索";
            this.buttonKensaku.UseVisualStyleBackColor = true;
            this.buttonKensaku.Click += new System.EventHandler(this.buttonKensaku_Click_1);
            // 
            // button_Clear
            // 
            this.button_Clear.Location = new System.Drawing.Point(246, 3);
            this.button_Clear.Name = "button_Clear";
            this.button_Clear.Size = new System.Drawing.Size(70, 26);
            this.button_Clear.TabIndex = 2;
            this.button_Clear.Text = "クリア";
            this.button_Clear.UseVisualStyleBackColor = true;
            this.button_Clear.Click += new System.EventHandler(this.button_Clear_Click);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 34);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(330, 428);
            this.flowLayoutPanel1.TabIndex = 3;
            // 
            // splitContainer3
            // 
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.panelB);
            this.splitContainer3.Panel1.Controls.Add(this.panelA);
            this.splitContainer3.Panel1.Controls.Add(this.dataGridView1);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.pictureBox1);
            this.splitContainer3.Panel2.Controls.Add(this.panelDB);
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer3.Size = new System.Drawing.Size(846, 726);
            this.splitContainer3.SplitterDistance = 300;
            this.splitContainer3.TabIndex = 0;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToOrderColumns = true;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.ContextMenuStrip = this.contextMenuStrip1;
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowTemplate.Height = 21;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(846, 234);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_ColumnHeaderMouseClick);
            this.dataGridView1.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_RowEnter_1);
            this.dataGridView1.RowHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView1_RowHeaderMouseClick_1);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.問題削除ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(125, 26);
            // 
            // 問題削除ToolStripMenuItem
            // 
            this.問題削除ToolStripMenuItem.Name = "問題削除ToolStripMenuItem";
            this.問題削除ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.問題削除ToolStripMenuItem.Text = "問題削除";
            this.問題削除ToolStripMenuItem.Click += new System.EventHandler(this.問題削除ToolStripMenuItem_Click);
            // 
            // panelA
            // 
            this.panelA.Controls.Add(this.buttonPreview);
            this.panelA.Controls.Add(this.buttonCsvOut);
            this.panelA.Controls.Add(this.buttonCsvIn);
            this.panelA.Controls.Add(this.buttonOpenWord);
            this.panelA.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelA.Location = new System.Drawing.Point(0, 234);
            this.panelA.Name = "panelA";
            this.panelA.Size = new System.Drawing.Size(846, 32);
            this.panelA.TabIndex = 1;
            // 
            // buttonOpenWord
            // 
            this.buttonOpenWord.Location = new System.Drawing.Point(4, 3);
            this.buttonOpenWord.Name = "buttonOpenWord";
            this.buttonOpenWord.Size = new System.Drawing.Size(100, 26);
            this.buttonOpenWord.TabIndex = 0;
            this.buttonOpenWord.Text = "Wordで開く";
            this.buttonOpenWord.UseVisualStyleBackColor = true;
            this.buttonOpenWord.Click += new System.EventHandler(this.buttonOpenWord_Click);
            // 
            // buttonCsvIn
            // 
            this.buttonCsvIn.Location = new System.Drawing.Point(430, 3);
            this.buttonCsvIn.Name = "buttonCsvIn";
            this.buttonCsvIn.Size = new System.Drawing.Size(100, 26);
            this.buttonCsvIn.TabIndex = 3;
            this.buttonCsvIn.Text = "CSV読込";
            this.buttonCsvIn.UseVisualStyleBackColor = true;
            this.buttonCsvIn.Click += new System.EventHandler(this.buttonCsvIn_Click);
            // 
            // buttonCsvOut
            // 
            this.buttonCsvOut.Location = new System.Drawing.Point(536, 3);
            this.buttonCsvOut.Name = "buttonCsvOut";
            this.buttonCsvOut.Size = new System.Drawing.Size(100, 26);
            this.buttonCsvOut.TabIndex = 4;
            this.buttonCsvOut.Text = "CSV書出";
            this.buttonCsvOut.UseVisualStyleBackColor = true;
            this.buttonCsvOut.Click += new System.EventHandler(this.buttonCsvOut_Click);
            // 
            // buttonPreview
            // 
            this.buttonPreview.Location = new System.Drawing.Point(642, 3);
            this.buttonPreview.Name = "buttonPreview";
            this.buttonPreview.Size = new System.Drawing.Size(110, 26);
            this.buttonPreview.TabIndex = 5;
            this.buttonPreview.Text = "問題画像表示";
            this.buttonPreview.UseVisualStyleBackColor = true;
            this.buttonPreview.Click += new System.EventHandler(this.buttonPreview_Click);
            // 
            // panelB
            // 
            this.panelB.Controls.Add(this.dataGridView2);
            this.panelB.Controls.Add(this.buttonListAdd);
            this.panelB.Controls.Add(this.buttonAllClear);
            this.panelB.Controls.Add(this.buttonAllSel);
            this.panelB.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelB.Location = new System.Drawing.Point(0, 266);
            this.panelB.Name = "panelB";
            this.panelB.Size = new System.Drawing.Size(846, 34);
            this.panelB.TabIndex = 2;
            this.panelB.Visible = false;
            // 
            // buttonAllSel
            // 
            this.buttonAllSel.Location = new System.Drawing.Point(4, 3);
            this.buttonAllSel.Name = "buttonAllSel";
            this.buttonAllSel.Size = new System.Drawing.Size(60, 26);
            this.buttonAllSel.TabIndex = 0;
            this.buttonAllSel.Text = "全選択";
            this.buttonAllSel.UseVisualStyleBackColor = true;
            this.buttonAllSel.Click += new System.EventHandler(this.buttonAllSel_Click);
            // 
            // buttonAllClear
            // 
            this.buttonAllClear.Location = new System.Drawing.Point(68, 3);
            this.buttonAllClear.Name = "buttonAllClear";
            this.buttonAllClear.Size = new System.Drawing.Size(60, 26);
            this.buttonAllClear.TabIndex = 1;
            this.buttonAllClear.Text = "全解除";
            this.buttonAllClear.UseVisualStyleBackColor = true;
            this.buttonAllClear.Click += new System.EventHandler(this.buttonAllClear_Click);
            // 
            // buttonListAdd
            // 
            this.buttonListAdd.Location = new System.Drawing.Point(132, 3);
            this.buttonListAdd.Name = "buttonListAdd";
            this.buttonListAdd.Size = new System.Drawing.Size(70, 26);
            this.buttonListAdd.TabIndex = 2;
            this.buttonListAdd.Text = "リスト追加";
            this.buttonListAdd.UseVisualStyleBackColor = true;
            this.buttonListAdd.Click += new System.EventHandler(this.buttonListAdd_Click);
            // 
            // dataGridView2
            // 
            this.dataGridView2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView2.Location = new System.Drawing.Point(850, 3);
            this.dataGridView2.Name = "dataGridView2";
            this.dataGridView2.RowTemplate.Height = 21;
            this.dataGridView2.Size = new System.Drawing.Size(100, 28);
            this.dataGridView2.TabIndex = 12;
            this.dataGridView2.Visible = false;
            // 
            // panelDB
            // 
            this.panelDB.Controls.Add(this.buttonUpdateAll);
            this.panelDB.Controls.Add(this.buttonUpdate);
            this.panelDB.Controls.Add(this.flowLayoutPanel2);
            this.panelDB.Controls.Add(this.label15);
            this.panelDB.Controls.Add(this.textBoxCategoryCode);
            this.panelDB.Controls.Add(this.label27);
            this.panelDB.Controls.Add(this.textBoxMyflg);
            this.panelDB.Controls.Add(this.label26);
            this.panelDB.Controls.Add(this.textBoxFilename);
            this.panelDB.Controls.Add(this.label25);
            this.panelDB.Controls.Add(this.textBoxK1028);
            this.panelDB.Controls.Add(this.label23);
            this.panelDB.Controls.Add(this.textBoxK1027);
            this.panelDB.Controls.Add(this.label22);
            this.panelDB.Controls.Add(this.textBoxK1026);
            this.panelDB.Controls.Add(this.label17);
            this.panelDB.Controls.Add(this.textBoxK1025);
            this.panelDB.Controls.Add(this.label16);
            this.panelDB.Controls.Add(this.comboBoxK1022);
            this.panelDB.Controls.Add(this.label14);
            this.panelDB.Controls.Add(this.comboBoxK1019);
            this.panelDB.Controls.Add(this.labelK1019);
            this.panelDB.Controls.Add(this.comboBoxK1018);
            this.panelDB.Controls.Add(this.labelK1018);
            this.panelDB.Controls.Add(this.comboBoxK1017);
            this.panelDB.Controls.Add(this.labelK1017);
            this.panelDB.Controls.Add(this.comboBoxK1030);
            this.panelDB.Controls.Add(this.labelK1030);
            this.panelDB.Controls.Add(this.comboBoxK1002);
            this.panelDB.Controls.Add(this.labelK1002);
            this.panelDB.Controls.Add(this.textBoxK1021);
            this.panelDB.Controls.Add(this.label13);
            this.panelDB.Controls.Add(this.textBoxK1016);
            this.panelDB.Controls.Add(this.labelK1016);
            this.panelDB.Controls.Add(this.textBoxK1012);
            this.panelDB.Controls.Add(this.label12);
            this.panelDB.Controls.Add(this.comboBoxK1011);
            this.panelDB.Controls.Add(this.label11);
            this.panelDB.Controls.Add(this.textBoxK1010);
            this.panelDB.Controls.Add(this.label10);
            this.panelDB.Controls.Add(this.textBoxK1008);
            this.panelDB.Controls.Add(this.labelK1008);
            this.panelDB.Controls.Add(this.textBoxK1007);
            this.panelDB.Controls.Add(this.label9);
            this.panelDB.Controls.Add(this.comboBoxK1006);
            this.panelDB.Controls.Add(this.label6);
            this.panelDB.Controls.Add(this.comboBoxK1005);
            this.panelDB.Controls.Add(this.label5);
            this.panelDB.Controls.Add(this.textBoxK1004);
            this.panelDB.Controls.Add(this.label4);
            this.panelDB.Controls.Add(this.comboBoxK1003);
            this.panelDB.Controls.Add(this.label3);
            this.panelDB.Controls.Add(this.textBoxK1001);
            this.panelDB.Controls.Add(this.label2);
            this.panelDB.Controls.Add(this.textBoxTitle);
            this.panelDB.Controls.Add(this.label24);
            this.panelDB.AutoScroll = true;
            this.panelDB.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDB.Location = new System.Drawing.Point(0, 0);
            this.panelDB.Name = "panelDB";
            this.panelDB.Size = new System.Drawing.Size(846, 422);
            this.panelDB.TabIndex = 0;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(846, 422);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.Visible = false;
            this.pictureBox1.TabStop = false;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(8, 12);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(100, 12);
            this.label24.TabIndex = 0;
            this.label24.Tag = "title";
            this.label24.Text = "問題タイトル";
            this.label24.Click += new System.EventHandler(this.label3_Click);
            // 
            // textBoxTitle
            // 
            this.textBoxTitle.Location = new System.Drawing.Point(118, 8);
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.Size = new System.Drawing.Size(290, 19);
            this.textBoxTitle.TabIndex = 1;
            this.textBoxTitle.Tag = "title";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 38);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 12);
            this.label2.TabIndex = 2;
            this.label2.Tag = "1001";
            this.label2.Text = "タイトル";
            this.label2.Click += new System.EventHandler(this.label3_Click);
            // 
            // textBoxK1001
            // 
            this.textBoxK1001.Location = new System.Drawing.Point(118, 34);
            this.textBoxK1001.Name = "textBoxK1001";
            this.textBoxK1001.Size = new System.Drawing.Size(290, 19);
            this.textBoxK1001.TabIndex = 3;
            this.textBoxK1001.Tag = "1001";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 64);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 12);
            this.label3.TabIndex = 4;
            this.label3.Tag = "1003";
            this.label3.Text = "学校種";
            this.label3.Click += new System.EventHandler(this.label3_Click);
            // 
            // comboBoxK1003
            // 
            this.comboBoxK1003.FormattingEnabled = true;
            this.comboBoxK1003.Location = new System.Drawing.Point(118, 60);
            this.comboBoxK1003.Name = "comboBoxK1003";
            this.comboBoxK1003.Size = new System.Drawing.Size(290, 20);
            this.comboBoxK1003.TabIndex = 5;
            this.comboBoxK1003.Tag = "1003";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 90);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 12);
            this.label4.TabIndex = 6;
            this.label4.Tag = "1004";
            this.label4.Text = "年度";
            this.label4.Click += new System.EventHandler(this.label3_Click);
            // 
            // textBoxK1004
            // 
            this.textBoxK1004.Location = new System.Drawing.Point(118, 86);
            this.textBoxK1004.Name = "textBoxK1004";
            this.textBoxK1004.Size = new System.Drawing.Size(290, 19);
            this.textBoxK1004.TabIndex = 7;
            this.textBoxK1004.Tag = "1004";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 116);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 12);
            this.label5.TabIndex = 8;
            this.label5.Tag = "1005";
            this.label5.Text = "収録冊子（分類）";
            this.label5.Click += new System.EventHandler(this.label3_Click);
            // 
            // comboBoxK1005
            // 
            this.comboBoxK1005.FormattingEnabled = true;
            this.comboBoxK1005.Location = new System.Drawing.Point(118, 112);
            this.comboBoxK1005.Name = "comboBoxK1005";
            this.comboBoxK1005.Size = new System.Drawing.Size(290, 20);
            this.comboBoxK1005.TabIndex = 9;
            this.comboBoxK1005.Tag = "1005";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 142);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 12);
            this.label6.TabIndex = 10;
            this.label6.Tag = "1006";
            this.label6.Text = "収録冊子（名称）";
            this.label6.Click += new System.EventHandler(this.label3_Click);
            // 
            // comboBoxK1006
            // 
            this.comboBoxK1006.FormattingEnabled = true;
            this.comboBoxK1006.Location = new System.Drawing.Point(118, 138);
            this.comboBoxK1006.Name = "comboBoxK1006";
            this.comboBoxK1006.Size = new System.Drawing.Size(290, 20);
            this.comboBoxK1006.TabIndex = 11;
            this.comboBoxK1006.Tag = "1006";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(8, 168);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(100, 12);
            this.label9.TabIndex = 12;
            this.label9.Tag = "1007";
            this.label9.Text = "ページ";
            this.label9.Click += new System.EventHandler(this.label3_Click);
            // 
            // textBoxK1007
            // 
            this.textBoxK1007.Location = new System.Drawing.Point(118, 164);
            this.textBoxK1007.Name = "textBoxK1007";
            this.textBoxK1007.Size = new System.Drawing.Size(290, 19);
            this.textBoxK1007.TabIndex = 13;
            this.textBoxK1007.Tag = "1007";
            // 
            // labelK1008
            // 
            this.labelK1008.AutoSize = true;
            this.labelK1008.Location = new System.Drawing.Point(8, 194);
            this.labelK1008.Name = "labelK1008";
            this.labelK1008.Size = new System.Drawing.Size(100, 12);
            this.labelK1008.TabIndex = 14;
            this.labelK1008.Tag = "1008";
            this.labelK1008.Text = "問題種";
            this.labelK1008.Click += new System.EventHandler(this.label3_Click);
            // 
            // textBoxK1008
            // 
            this.textBoxK1008.Location = new System.Drawing.Point(118, 190);
            this.textBoxK1008.Name = "textBoxK1008";
            this.textBoxK1008.Size = new System.Drawing.Size(290, 19);
            this.textBoxK1008.TabIndex = 15;
            this.textBoxK1008.Tag = "1008";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 220);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(100, 12);
            this.label10.TabIndex = 16;
            this.label10.Tag = "1010";
            this.label10.Text = "問題番号";
            this.label10.Click += new System.EventHandler(this.label3_Click);
            // 
            // textBoxK1010
            // 
            this.textBoxK1010.Location = new System.Drawing.Point(118, 216);
            this.textBoxK1010.Name = "textBoxK1010";
            this.textBoxK1010.Size = new System.Drawing.Size(290, 19);
            this.textBoxK1010.TabIndex = 17;
            this.textBoxK1010.Tag = "1010";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(8, 246);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(100, 12);
            this.label11.TabIndex = 18;
            this.label11.Tag = "1011";
            this.label11.Text = "学年";
            this.label11.Click += new System.EventHandler(this.label3_Click);
            // 
            // comboBoxK1011
            // 
            this.comboBoxK1011.FormattingEnabled = true;
            this.comboBoxK1011.Location = new System.Drawing.Point(118, 242);
            this.comboBoxK1011.Name = "comboBoxK1011";
            this.comboBoxK1011.Size = new System.Drawing.Size(290, 20);
            this.comboBoxK1011.TabIndex = 19;
            this.comboBoxK1011.Tag = "1011";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(8, 272);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(100, 12);
            this.label12.TabIndex = 20;
            this.label12.Tag = "1012";
            this.label12.Text = "著作権";
            this.label12.Click += new System.EventHandler(this.label3_Click);
            // 
            // textBoxK1012
            // 
            this.textBoxK1012.Location = new System.Drawing.Point(118, 268);
            this.textBoxK1012.Name = "textBoxK1012";
            this.textBoxK1012.Size = new System.Drawing.Size(290, 19);
            this.textBoxK1012.TabIndex = 21;
            this.textBoxK1012.Tag = "1012";
            // 
            // labelK1016
            // 
            this.labelK1016.AutoSize = true;
            this.labelK1016.Location = new System.Drawing.Point(8, 298);
            this.labelK1016.Name = "labelK1016";
            this.labelK1016.Size = new System.Drawing.Size(100, 12);
            this.labelK1016.TabIndex = 22;
            this.labelK1016.Tag = "1016";
            this.labelK1016.Text = "型";
            this.labelK1016.Click += new System.EventHandler(this.label3_Click);
            // 
            // textBoxK1016
            // 
            this.textBoxK1016.Location = new System.Drawing.Point(118, 294);
            this.textBoxK1016.Name = "textBoxK1016";
            this.textBoxK1016.Size = new System.Drawing.Size(290, 19);
            this.textBoxK1016.TabIndex = 23;
            this.textBoxK1016.Tag = "1016";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(8, 324);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(100, 12);
            this.label13.TabIndex = 24;
            this.label13.Tag = "1021";
            this.label13.Text = "備考";
            this.label13.Click += new System.EventHandler(this.label3_Click);
            // 
            // textBoxK1021
            // 
            this.textBoxK1021.Location = new System.Drawing.Point(118, 320);
            this.textBoxK1021.Name = "textBoxK1021";
            this.textBoxK1021.Size = new System.Drawing.Size(290, 19);
            this.textBoxK1021.TabIndex = 25;
            this.textBoxK1021.Tag = "1021";
            // 
            // labelK1002
            // 
            this.labelK1002.AutoSize = true;
            this.labelK1002.Location = new System.Drawing.Point(428, 12);
            this.labelK1002.Name = "labelK1002";
            this.labelK1002.Size = new System.Drawing.Size(100, 12);
            this.labelK1002.TabIndex = 26;
            this.labelK1002.Tag = "1002";
            this.labelK1002.Text = "領域";
            this.labelK1002.Click += new System.EventHandler(this.label3_Click);
            // 
            // comboBoxK1002
            // 
            this.comboBoxK1002.FormattingEnabled = true;
            this.comboBoxK1002.Location = new System.Drawing.Point(538, 8);
            this.comboBoxK1002.Name = "comboBoxK1002";
            this.comboBoxK1002.Size = new System.Drawing.Size(290, 20);
            this.comboBoxK1002.TabIndex = 27;
            this.comboBoxK1002.Tag = "1002";
            // 
            // labelK1030
            // 
            this.labelK1030.AutoSize = true;
            this.labelK1030.Location = new System.Drawing.Point(428, 38);
            this.labelK1030.Name = "labelK1030";
            this.labelK1030.Size = new System.Drawing.Size(100, 12);
            this.labelK1030.TabIndex = 28;
            this.labelK1030.Tag = "1030";
            this.labelK1030.Text = "科目";
            this.labelK1030.Click += new System.EventHandler(this.label3_Click);
            // 
            // comboBoxK1030
            // 
            this.comboBoxK1030.FormattingEnabled = true;
            this.comboBoxK1030.Location = new System.Drawing.Point(538, 34);
            this.comboBoxK1030.Name = "comboBoxK1030";
            this.comboBoxK1030.Size = new System.Drawing.Size(290, 20);
            this.comboBoxK1030.TabIndex = 29;
            this.comboBoxK1030.Tag = "1030";
            this.comboBoxK1030.SelectedIndexChanged += new System.EventHandler(this.comboBoxK1030_SelectedIndexChanged);
            // 
            // labelK1017
            // 
            this.labelK1017.AutoSize = true;
            this.labelK1017.Location = new System.Drawing.Point(428, 64);
            this.labelK1017.Name = "labelK1017";
            this.labelK1017.Size = new System.Drawing.Size(100, 12);
            this.labelK1017.TabIndex = 30;
            this.labelK1017.Tag = "1017";
            this.labelK1017.Text = "章名";
            this.labelK1017.Click += new System.EventHandler(this.label3_Click);
            // 
            // comboBoxK1017
            // 
            this.comboBoxK1017.FormattingEnabled = true;
            this.comboBoxK1017.Location = new System.Drawing.Point(538, 60);
            this.comboBoxK1017.Name = "comboBoxK1017";
            this.comboBoxK1017.Size = new System.Drawing.Size(290, 20);
            this.comboBoxK1017.TabIndex = 31;
            this.comboBoxK1017.Tag = "1017";
            this.comboBoxK1017.SelectedIndexChanged += new System.EventHandler(this.comboBoxK1030_SelectedIndexChanged);
            // 
            // labelK1018
            // 
            this.labelK1018.AutoSize = true;
            this.labelK1018.Location = new System.Drawing.Point(428, 90);
            this.labelK1018.Name = "labelK1018";
            this.labelK1018.Size = new System.Drawing.Size(100, 12);
            this.labelK1018.TabIndex = 32;
            this.labelK1018.Tag = "1018";
            this.labelK1018.Text = "節名";
            this.labelK1018.Click += new System.EventHandler(this.label3_Click);
            // 
            // comboBoxK1018
            // 
            this.comboBoxK1018.FormattingEnabled = true;
            this.comboBoxK1018.Location = new System.Drawing.Point(538, 86);
            this.comboBoxK1018.Name = "comboBoxK1018";
            this.comboBoxK1018.Size = new System.Drawing.Size(290, 20);
            this.comboBoxK1018.TabIndex = 33;
            this.comboBoxK1018.Tag = "1018";
            this.comboBoxK1018.SelectedIndexChanged += new System.EventHandler(this.comboBoxK1030_SelectedIndexChanged);
            // 
            // labelK1019
            // 
            this.labelK1019.AutoSize = true;
            this.labelK1019.Location = new System.Drawing.Point(428, 116);
            this.labelK1019.Name = "labelK1019";
            this.labelK1019.Size = new System.Drawing.Size(100, 12);
            this.labelK1019.TabIndex = 34;
            this.labelK1019.Tag = "1019";
            this.labelK1019.Text = "項名";
            this.labelK1019.Click += new System.EventHandler(this.label3_Click);
            // 
            // comboBoxK1019
            // 
            this.comboBoxK1019.FormattingEnabled = true;
            this.comboBoxK1019.Location = new System.Drawing.Point(538, 112);
            this.comboBoxK1019.Name = "comboBoxK1019";
            this.comboBoxK1019.Size = new System.Drawing.Size(290, 20);
            this.comboBoxK1019.TabIndex = 35;
            this.comboBoxK1019.Tag = "1019";
            this.comboBoxK1019.SelectedIndexChanged += new System.EventHandler(this.comboBoxK1030_SelectedIndexChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(428, 142);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(100, 12);
            this.label14.TabIndex = 36;
            this.label14.Tag = "1022";
            this.label14.Text = "難易度";
            this.label14.Click += new System.EventHandler(this.label3_Click);
            // 
            // comboBoxK1022
            // 
            this.comboBoxK1022.FormattingEnabled = true;
            this.comboBoxK1022.Location = new System.Drawing.Point(538, 138);
            this.comboBoxK1022.Name = "comboBoxK1022";
            this.comboBoxK1022.Size = new System.Drawing.Size(290, 20);
            this.comboBoxK1022.TabIndex = 37;
            this.comboBoxK1022.Tag = "1022";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(428, 168);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(100, 12);
            this.label16.TabIndex = 38;
            this.label16.Tag = "1025";
            this.label16.Text = "問題著作者";
            this.label16.Click += new System.EventHandler(this.label3_Click);
            // 
            // textBoxK1025
            // 
            this.textBoxK1025.Location = new System.Drawing.Point(538, 164);
            this.textBoxK1025.Name = "textBoxK1025";
            this.textBoxK1025.Size = new System.Drawing.Size(290, 19);
            this.textBoxK1025.TabIndex = 39;
            this.textBoxK1025.Tag = "1025";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(428, 194);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(100, 12);
            this.label17.TabIndex = 40;
            this.label17.Tag = "1026";
            this.label17.Text = "著作権備考";
            this.label17.Click += new System.EventHandler(this.label3_Click);
            // 
            // textBoxK1026
            // 
            this.textBoxK1026.Location = new System.Drawing.Point(538, 190);
            this.textBoxK1026.Name = "textBoxK1026";
            this.textBoxK1026.Size = new System.Drawing.Size(290, 19);
            this.textBoxK1026.TabIndex = 41;
            this.textBoxK1026.Tag = "1026";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(428, 220);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(100, 12);
            this.label22.TabIndex = 42;
            this.label22.Tag = "1027";
            this.label22.Text = "データ入力者";
            this.label22.Click += new System.EventHandler(this.label3_Click);
            // 
            // textBoxK1027
            // 
            this.textBoxK1027.Location = new System.Drawing.Point(538, 216);
            this.textBoxK1027.Name = "textBoxK1027";
            this.textBoxK1027.Size = new System.Drawing.Size(290, 19);
            this.textBoxK1027.TabIndex = 43;
            this.textBoxK1027.Tag = "1027";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(428, 246);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(100, 12);
            this.label23.TabIndex = 44;
            this.label23.Tag = "1028";
            this.label23.Text = "図版・写真作成者";
            this.label23.Click += new System.EventHandler(this.label3_Click);
            // 
            // textBoxK1028
            // 
            this.textBoxK1028.Location = new System.Drawing.Point(538, 242);
            this.textBoxK1028.Name = "textBoxK1028";
            this.textBoxK1028.Size = new System.Drawing.Size(290, 19);
            this.textBoxK1028.TabIndex = 45;
            this.textBoxK1028.Tag = "1028";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(428, 272);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(100, 12);
            this.label25.TabIndex = 46;
            this.label25.Tag = "filename";
            this.label25.Text = "ファイル名";
            // 
            // textBoxFilename
            // 
            this.textBoxFilename.BackColor = System.Drawing.Color.Lavender;
            this.textBoxFilename.Location = new System.Drawing.Point(538, 268);
            this.textBoxFilename.Name = "textBoxFilename";
            this.textBoxFilename.ReadOnly = true;
            this.textBoxFilename.Size = new System.Drawing.Size(290, 19);
            this.textBoxFilename.TabIndex = 47;
            this.textBoxFilename.Tag = "filename";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(428, 298);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(100, 12);
            this.label26.TabIndex = 48;
            this.label26.Tag = "My_flg";
            this.label26.Text = "収録区分";
            // 
            // textBoxMyflg
            // 
            this.textBoxMyflg.BackColor = System.Drawing.Color.Lavender;
            this.textBoxMyflg.Location = new System.Drawing.Point(538, 294);
            this.textBoxMyflg.Name = "textBoxMyflg";
            this.textBoxMyflg.ReadOnly = true;
            this.textBoxMyflg.Size = new System.Drawing.Size(290, 19);
            this.textBoxMyflg.TabIndex = 49;
            this.textBoxMyflg.Tag = "My_flg";
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(428, 324);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(100, 12);
            this.label27.TabIndex = 50;
            this.label27.Tag = "category_code";
            this.label27.Text = "カテゴリコード";
            // 
            // textBoxCategoryCode
            // 
            this.textBoxCategoryCode.BackColor = System.Drawing.Color.Lavender;
            this.textBoxCategoryCode.Location = new System.Drawing.Point(538, 320);
            this.textBoxCategoryCode.Name = "textBoxCategoryCode";
            this.textBoxCategoryCode.ReadOnly = true;
            this.textBoxCategoryCode.Size = new System.Drawing.Size(290, 19);
            this.textBoxCategoryCode.TabIndex = 51;
            this.textBoxCategoryCode.Tag = "category_code";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(8, 352);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(53, 12);
            this.label15.TabIndex = 52;
            this.label15.Text = "追加項目";
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoScroll = true;
            this.flowLayoutPanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(8, 370);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(818, 100);
            this.flowLayoutPanel2.TabIndex = 53;
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.Location = new System.Drawing.Point(600, 480);
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.Size = new System.Drawing.Size(110, 26);
            this.buttonUpdate.TabIndex = 54;
            this.buttonUpdate.Text = "更新";
            this.buttonUpdate.UseVisualStyleBackColor = true;
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            // 
            // buttonUpdateAll
            // 
            this.buttonUpdateAll.Location = new System.Drawing.Point(716, 480);
            this.buttonUpdateAll.Name = "buttonUpdateAll";
            this.buttonUpdateAll.Size = new System.Drawing.Size(110, 26);
            this.buttonUpdateAll.TabIndex = 55;
            this.buttonUpdateAll.Text = "一括更新";
            this.buttonUpdateAll.UseVisualStyleBackColor = true;
            this.buttonUpdateAll.Click += new System.EventHandler(this.buttonUpdateAll_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "folder01-001.gif");
            this.imageList1.Images.SetKeyName(1, "folder01-011.gif");
            // 
            // saveFileDialog1
            // 
            // 
            // openFileDialog1
            // 
            // 
            // Form_QuestionMentenance
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1180, 760);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.panel1);
            this.Name = "Form_QuestionMentenance";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "問題メンテナンス";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_QuestionMentenance_FormClosing);
            this.Load += new System.EventHandler(this.Form_QuestionMentenance_Load_1);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.panelA.ResumeLayout(false);
            this.panelA.PerformLayout();
            this.panelB.ResumeLayout(false);
            this.panelB.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).EndInit();
            this.panelDB.ResumeLayout(false);
            this.panelDB.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
