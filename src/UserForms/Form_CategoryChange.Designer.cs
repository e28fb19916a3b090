namespace CalriTix.UserForms
{
    partial class Form_CategoryChange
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

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("小テスト");
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode("力だめし");
            System.Windows.Forms.TreeNode treeNode3 = new System.Windows.Forms.TreeNode("章末テスト");
            System.Windows.Forms.TreeNode treeNode4 = new System.Windows.Forms.TreeNode("定期テスト");
            System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("中間期末テスト");
            System.Windows.Forms.TreeNode treeNode6 = new System.Windows.Forms.TreeNode("学年末テスト");
            System.Windows.Forms.TreeNode treeNode7 = new System.Windows.Forms.TreeNode("１年", 0, 1, new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2,
            treeNode3,
            treeNode4,
            treeNode5,
            treeNode6});
            System.Windows.Forms.TreeNode treeNode8 = new System.Windows.Forms.TreeNode("２年", 0, 1);
            System.Windows.Forms.TreeNode treeNode9 = new System.Windows.Forms.TreeNode("３年", 0, 1);
            System.Windows.Forms.TreeNode treeNode10 = new System.Windows.Forms.TreeNode("カテゴリ", 0, 1, new System.Windows.Forms.TreeNode[] {
            treeNode7,
            treeNode8,
            treeNode9});
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form_CategoryChange));
            this.treeView_Categories = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.button_Cancel = new System.Windows.Forms.Button();
            this.button_Update = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // treeView_Categories
            // 
            this.treeView_Categories.Dock = System.Windows.Forms.DockStyle.Top;
            this.treeView_Categories.ImageIndex = 0;
            this.treeView_Categories.ImageList = this.imageList1;
            this.treeView_Categories.Location = new System.Drawing.Point(0, 0);
            this.treeView_Categories.Name = "treeView_Categories";
            treeNode1.Name = "ノード0";
            treeNode1.Text = "小テスト";
            treeNode2.Name = "ノード1";
            treeNode2.Text = "力だめし";
            treeNode3.Name = "ノード2";
            treeNode3.Text = "章末テスト";
            treeNode4.Name = "ノード3";
            treeNode4.Text = "定期テスト";
            treeNode5.Name = "ノード4";
            treeNode5.Text = "中間期末テスト";
            treeNode6.Name = "ノード5";
            treeNode6.Text = "学年末テスト";
            treeNode7.ImageIndex = 0;
            treeNode7.Name = "ノード1";
            treeNode7.SelectedImageIndex = 1;
            treeNode7.Text = "１年";
            treeNode8.ImageIndex = 0;
            treeNode8.Name = "ノード2";
            treeNode8.SelectedImageIndex = 1;
            treeNode8.Text = "２年";
            treeNode9.ImageIndex = 0;
            treeNode9.Name = "ノード3";
            treeNode9.SelectedImageIndex = 1;
            treeNode9.Text = "３年";
            treeNode10.ImageIndex = 0;
            treeNode10.Name = "ノード0";
            treeNode10.SelectedImageIndex = 1;
            treeNode10.Text = "カテゴリ";
            this.treeView_Categories.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode10});
            this.treeView_Categories.SelectedImageIndex = 1;
            this.treeView_Categories.Size = new System.Drawing.Size(344, 282);
            this.treeView_Categories.TabIndex = 1;
            this.treeView_Categories.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_Categories_NodeMouseClick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "folder01-001.gif");
            this.imageList1.Images.SetKeyName(1, "folder01-011.gif");
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(253, 291);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(79, 21);
            this.button_Cancel.TabIndex = 2;
            this.button_Cancel.Text = "キャンセル";
            this.button_Cancel.UseVisualStyleBackColor = true;
            this.button_Cancel.Click += new System.EventHandler(this.button_Cancel_Click);
            // 
            // button_Update
            // 
            this.button_Update.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_Update.Location = new System.Drawing.Point(185, 291);
            this.button_Update.Name = "button_Update";
            this.button_Update.Size = new System.Drawing.Size(58, 21);
            this.button_Update.TabIndex = 3;
            this.button_Update.Text = "変更";
            this.button_Update.UseVisualStyleBackColor = true;
            this.button_Update.Click += new System.EventHandler(this.button_Update_Click);
            // 
            // Form_CategoryChange
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(344, 323);
            this.Controls.Add(this.button_Update);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.treeView_Categories);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form_CategoryChange";
            this.Text = "カテゴリ変更";
            this.Load += new System.EventHandler(this.Form_CategoryChange_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TreeView treeView_Categories;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button button_Cancel;
        private System.Windows.Forms.Button button_Update;
    }
}
