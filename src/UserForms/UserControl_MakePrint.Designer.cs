namespace CalriTix.UserForms
{
    partial class UserControl_MakePrint
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxTemplate = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.treeView_Folder = new System.Windows.Forms.TreeView();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxCategory = new System.Windows.Forms.TextBox();
            this.buttonCategory = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBoxNameQ = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.comboBoxNameA = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.comboBoxNameC = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Column_ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "タイトル";
            // 
            // textBoxTitle
            // 
            this.textBoxTitle.Location = new System.Drawing.Point(90, 8);
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.Size = new System.Drawing.Size(240, 19);
            this.textBoxTitle.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "書式";
            // 
            // comboBoxTemplate
            // 
            this.comboBoxTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTemplate.FormattingEnabled = true;
            this.comboBoxTemplate.Location = new System.Drawing.Point(90, 36);
            this.comboBoxTemplate.Name = "comboBoxTemplate";
            this.comboBoxTemplate.Size = new System.Drawing.Size(240, 20);
            this.comboBoxTemplate.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 68);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "登録先";
            // 
            // treeView_Folder
            // 
            this.treeView_Folder.Location = new System.Drawing.Point(90, 64);
            this.treeView_Folder.Name = "treeView_Folder";
            this.treeView_Folder.Size = new System.Drawing.Size(240, 90);
            this.treeView_Folder.TabIndex = 5;
            this.treeView_Folder.HideSelection = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 166);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "カテゴリ";
            // 
            // textBoxCategory
            // 
            this.textBoxCategory.Location = new System.Drawing.Point(90, 162);
            this.textBoxCategory.Name = "textBoxCategory";
            this.textBoxCategory.ReadOnly = true;
            this.textBoxCategory.Size = new System.Drawing.Size(180, 19);
            this.textBoxCategory.TabIndex = 7;
            // 
            // buttonCategory
            // 
            this.buttonCategory.Location = new System.Drawing.Point(276, 160);
            this.buttonCategory.Name = "buttonCategory";
            this.buttonCategory.Size = new System.Drawing.Size(54, 23);
            this.buttonCategory.TabIndex = 8;
            this.buttonCategory.Text = "変更";
            this.buttonCategory.UseVisualStyleBackColor = true;
            this.buttonCategory.Click += new System.EventHandler(this.buttonCategory_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 194);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(70, 12);
            this.label5.TabIndex = 9;
            this.label5.Text = "問題名前欄";
            // 
            // comboBoxNameQ
            // 
            this.comboBoxNameQ.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNameQ.FormattingEnabled = true;
            this.comboBoxNameQ.Location = new System.Drawing.Point(90, 190);
            this.comboBoxNameQ.Name = "comboBoxNameQ";
            this.comboBoxNameQ.Size = new System.Drawing.Size(240, 20);
            this.comboBoxNameQ.TabIndex = 10;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 222);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(70, 12);
            this.label6.TabIndex = 11;
            this.label6.Text = "解答名前欄";
            // 
            // comboBoxNameA
            // 
            this.comboBoxNameA.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNameA.FormattingEnabled = true;
            this.comboBoxNameA.Location = new System.Drawing.Point(90, 218);
            this.comboBoxNameA.Name = "comboBoxNameA";
            this.comboBoxNameA.Size = new System.Drawing.Size(240, 20);
            this.comboBoxNameA.TabIndex = 12;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(8, 250);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(70, 12);
            this.label7.TabIndex = 13;
            this.label7.Text = "コラム名前欄";
            // 
            // comboBoxNameC
            // 
            this.comboBoxNameC.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNameC.FormattingEnabled = true;
            this.comboBoxNameC.Location = new System.Drawing.Point(90, 246);
            this.comboBoxNameC.Name = "comboBoxNameC";
            this.comboBoxNameC.Size = new System.Drawing.Size(240, 20);
            this.comboBoxNameC.TabIndex = 14;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(8, 278);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(70, 12);
            this.label8.TabIndex = 15;
            this.label8.Text = "問題";
            // 
            // dataGridView1
            // 
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_ID});
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(90, 274);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowTemplate.Height = 21;
            this.dataGridView1.Size = new System.Drawing.Size(240, 200);
            this.dataGridView1.TabIndex = 16;
            // 
            // Column_ID
            // 
            this.Column_ID.Name = "Column_ID";
            this.Column_ID.HeaderText = "問題ID";
            // 
            // UserControl_MakePrint
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.comboBoxNameC);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.comboBoxNameA);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.comboBoxNameQ);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.buttonCategory);
            this.Controls.Add(this.textBoxCategory);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.treeView_Folder);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBoxTemplate);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxTitle);
            this.Controls.Add(this.label1);
            this.Name = "UserControl_MakePrint";
            this.Size = new System.Drawing.Size(350, 490);
            this.Load += new System.EventHandler(this.UserControl_MakePrint_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxTitle;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxTemplate;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TreeView treeView_Folder;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxCategory;
        private System.Windows.Forms.Button buttonCategory;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox comboBoxNameQ;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox comboBoxNameA;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox comboBoxNameC;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_ID;
    }
}
