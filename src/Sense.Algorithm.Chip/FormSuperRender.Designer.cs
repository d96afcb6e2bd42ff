namespace Sense.Algorithm.Chip
{
    partial class FormSuperRender
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menFill = new System.Windows.Forms.ToolStripMenuItem();
            this.menOriginSizeRate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menTransRegion = new System.Windows.Forms.ToolStripMenuItem();
            this.item1 = new System.Windows.Forms.ToolStripMenuItem();
            this.menTransRegionEro = new System.Windows.Forms.ToolStripMenuItem();
            this.item1Ero = new System.Windows.Forms.ToolStripMenuItem();
            this.menDefectRegion = new System.Windows.Forms.ToolStripMenuItem();
            this.menPreFlaws = new System.Windows.Forms.ToolStripMenuItem();
            this.menMatch = new System.Windows.Forms.ToolStripMenuItem();
            this.menCoor = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menProcRegion = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menSpaceImage = new System.Windows.Forms.ToolStripMenuItem();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menFill,
            this.menOriginSizeRate,
            this.toolStripSeparator1,
            this.menTransRegion,
            this.menTransRegionEro,
            this.menDefectRegion,
            this.menPreFlaws,
            this.menMatch,
            this.menCoor,
            this.toolStripSeparator2,
            this.menProcRegion,
            this.toolStripSeparator3,
            this.menSpaceImage});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(193, 264);
            // 
            // menFill
            // 
            this.menFill.Name = "menFill";
            this.menFill.Size = new System.Drawing.Size(192, 22);
            this.menFill.Text = "填充";
            this.menFill.Click += new System.EventHandler(this.menFill_Click);
            // 
            // menOriginSizeRate
            // 
            this.menOriginSizeRate.Name = "menOriginSizeRate";
            this.menOriginSizeRate.Size = new System.Drawing.Size(192, 22);
            this.menOriginSizeRate.Text = "原比例";
            this.menOriginSizeRate.Click += new System.EventHandler(this.等比例ToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(189, 6);
            // 
            // menTransRegion
            // 
            this.menTransRegion.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.item1});
            this.menTransRegion.Name = "menTransRegion";
            this.menTransRegion.Size = new System.Drawing.Size(192, 22);
            this.menTransRegion.Text = "显示检测区域(缩进前)";
            // 
            // item1
            // 
            this.item1.Name = "item1";
            this.item1.Size = new System.Drawing.Size(107, 22);
            this.item1.Text = "区域1";
            // 
            // menTransRegionEro
            // 
            this.menTransRegionEro.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.item1Ero});
            this.menTransRegionEro.Name = "menTransRegionEro";
            this.menTransRegionEro.Size = new System.Drawing.Size(192, 22);
            this.menTransRegionEro.Text = "显示检测区域(缩进后)";
            // 
            // item1Ero
            // 
            this.item1Ero.Name = "item1Ero";
            this.item1Ero.Size = new System.Drawing.Size(107, 22);
            this.item1Ero.Text = "区域1";
            // 
            // menDefectRegion
            // 
            this.menDefectRegion.Name = "menDefectRegion";
            this.menDefectRegion.Size = new System.Drawing.Size(192, 22);
            this.menDefectRegion.Text = "显示瑕疵区域";
            this.menDefectRegion.Click += new System.EventHandler(this.menDefectRegion_Click);
            // 
            // menPreFlaws
            // 
            this.menPreFlaws.Name = "menPreFlaws";
            this.menPreFlaws.Size = new System.Drawing.Size(192, 22);
            this.menPreFlaws.Text = "显示预处理瑕疵";
            // 
            // menMatch
            // 
            this.menMatch.Name = "menMatch";
            this.menMatch.Size = new System.Drawing.Size(192, 22);
            this.menMatch.Text = "显示匹配";
            this.menMatch.Click += new System.EventHandler(this.menMatch_Click);
            // 
            // menCoor
            // 
            this.menCoor.Name = "menCoor";
            this.menCoor.Size = new System.Drawing.Size(192, 22);
            this.menCoor.Text = "显示坐标";
            this.menCoor.Click += new System.EventHandler(this.显示坐标ToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(189, 6);
            // 
            // menProcRegion
            // 
            this.menProcRegion.Name = "menProcRegion";
            this.menProcRegion.Size = new System.Drawing.Size(192, 22);
            this.menProcRegion.Text = "处理检测区域";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(189, 6);
            // 
            // menSpaceImage
            // 
            this.menSpaceImage.Name = "menSpaceImage";
            this.menSpaceImage.Size = new System.Drawing.Size(192, 22);
            this.menSpaceImage.Text = "显示空间图片";
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FormSuperRender
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FormSuperRender";
            this.Size = new System.Drawing.Size(175, 212);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem menFill;
        private System.Windows.Forms.ToolStripMenuItem menOriginSizeRate;
        private System.Windows.Forms.ToolStripMenuItem menTransRegion;
        private System.Windows.Forms.ToolStripMenuItem menDefectRegion;
        private System.Windows.Forms.ToolStripMenuItem menMatch;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem item1;
        private System.Windows.Forms.Timer timer1;
     
        private System.Windows.Forms.ToolStripMenuItem menCoor;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem menProcRegion;
        private System.Windows.Forms.ToolStripMenuItem menPreFlaws;
        private System.Windows.Forms.ToolStripMenuItem menTransRegionEro;
        private System.Windows.Forms.ToolStripMenuItem item1Ero;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem menSpaceImage;
    }
}
