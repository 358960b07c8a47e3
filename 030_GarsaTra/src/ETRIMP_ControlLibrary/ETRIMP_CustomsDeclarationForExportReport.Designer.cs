namespace ETRIMP_ControlLibrary
{
    partial class ETRIMP_CustomsDeclarationForExportReport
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.ETRIMP_CustomsDeclarationForExportReportViewer = new Microsoft.Reporting.WinForms.ReportViewer();
            this.lblOutRemark = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dgvData = new System.Windows.Forms.DataGridView();
            this.ydgname = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.jh_type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.note = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.kaname = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tdname = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.kacode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ht_no = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.yf = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.js = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mz = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.jz = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sfdj = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.jzxh = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cj_type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bf = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.zf = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ydg = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.jnhydname = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ysfsname = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.jnhyd = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bgd_no = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sb_date = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lj_date = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fhdwmc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sbdwmc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bzzlname = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.hgdjc_no = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.traf_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.yd_no = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ysfs = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.jh_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tdcode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.zygname = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.zyg = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sbdwbm = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fhdwbm = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bzzl = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.xkz_no = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.zmxzname = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.hxd_no = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.zmxz = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.jydwbm = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).BeginInit();
            this.SuspendLayout();
            // 
            // ETRIMP_CustomsDeclarationForExportReportViewer
            // 
            this.ETRIMP_CustomsDeclarationForExportReportViewer.Dock = System.Windows.Forms.DockStyle.Top;
            this.ETRIMP_CustomsDeclarationForExportReportViewer.Location = new System.Drawing.Point(0, 0);
            this.ETRIMP_CustomsDeclarationForExportReportViewer.Name = "ETRIMP_CustomsDeclarationForExportReportViewer";
            this.ETRIMP_CustomsDeclarationForExportReportViewer.Size = new System.Drawing.Size(598, 287);
            this.ETRIMP_CustomsDeclarationForExportReportViewer.TabIndex = 0;
            // 
            // lblOutRemark
            // 
            this.lblOutRemark.BackColor = System.Drawing.Color.White;
            this.lblOutRemark.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblOutRemark.Location = new System.Drawing.Point(0, 0);
            this.lblOutRemark.Margin = new System.Windows.Forms.Padding(0);
            this.lblOutRemark.Name = "lblOutRemark";
            this.lblOutRemark.Size = new System.Drawing.Size(800, 30);
            this.lblOutRemark.TabIndex = 2;
            this.lblOutRemark.Text = "请输入出境货物备案编号:";
            this.lblOutRemark.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblOutRemark.Visible = false;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.lblOutRemark);
            this.panel1.Location = new System.Drawing.Point(0, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(800, 30);
            this.panel1.TabIndex = 2;
            // 
            // dgvData
            // 
            this.dgvData.AllowUserToAddRows = false;
            this.dgvData.AllowUserToDeleteRows = false;
            this.dgvData.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.White;
            this.dgvData.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvData.BackgroundColor = System.Drawing.Color.White;
            this.dgvData.BorderStyle = System.Windows.Forms.BorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 9F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvData.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvData.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvData.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ydgname,
            this.jh_type,
            this.note,
            this.kaname,
            this.tdname,
            this.kacode,
            this.ht_no,
            this.yf,
            this.js,
            this.mz,
            this.jz,
            this.sfdj,
            this.jzxh,
            this.cj_type,
            this.bf,
            this.zf,
            this.ydg,
            this.jnhydname,
            this.ysfsname,
            this.jnhyd,
            this.bgd_no,
            this.sb_date,
            this.lj_date,
            this.fhdwmc,
            this.sbdwmc,
            this.bzzlname,
            this.hgdjc_no,
            this.traf_name,
            this.yd_no,
            this.ysfs,
            this.jh_name,
            this.tdcode,
            this.zygname,
            this.zyg,
            this.sbdwbm,
            this.fhdwbm,
            this.bzzl,
            this.xkz_no,
            this.zmxzname,
            this.hxd_no,
            this.zmxz,
            this.jydwbm});
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("微软雅黑", 9F);
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvData.DefaultCellStyle = dataGridViewCellStyle5;
            this.dgvData.EnableHeadersVisualStyles = false;
            this.dgvData.MultiSelect = false;
            this.dgvData.ReadOnly = true;
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.White;
            this.dgvData.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.dgvData.RowHeadersVisible = false;
            this.dgvData.RowHeadersWidth = 60;
            this.dgvData.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvData.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.Black;
            this.dgvData.RowTemplate.Height = 23;
            this.dgvData.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // ydgname
            // 
            this.ydgname.DataPropertyName = "ydgname";
            this.ydgname.HeaderText = "原代号";
            this.ydgname.Name = "ydgname";
            // 
            // jh_type
            // 
            this.jh_type.DataPropertyName = "jh_type";
            this.jh_type.HeaderText = "加工贸易";
            this.jh_type.Name = "jh_type";
            // 
            // note
            // 
            this.note.DataPropertyName = "note";
            this.note.HeaderText = "备注";
            this.note.Name = "note";
            // 
            // kaname
            // 
            this.kaname.DataPropertyName = "kaname";
            this.kaname.HeaderText = "口岸名称";
            this.kaname.Name = "kaname";
            // 
            // tdname
            // 
            this.tdname.DataPropertyName = "tdname";
            this.tdname.HeaderText = "出口国";
            this.tdname.Name = "tdname";
            // 
            // kacode
            // 
            this.kacode.DataPropertyName = "kacode";
            this.kacode.HeaderText = "其中口岸代码";
            this.kacode.Name = "kacode";
            // 
            // ht_no
            // 
            this.ht_no.DataPropertyName = "ht_no";
            this.ht_no.HeaderText = "备注2";
            this.ht_no.Name = "ht_no";
            // 
            // yf
            // 
            this.yf.DataPropertyName = "yf";
            this.yf.HeaderText = "运费";
            this.yf.Name = "yf";
            // 
            // js
            // 
            this.js.DataPropertyName = "js";
            this.js.HeaderText = "件数";
            this.js.Name = "js";
            // 
            // mz
            // 
            this.mz.DataPropertyName = "mz";
            this.mz.HeaderText = "毛重";
            this.mz.Name = "mz";
            // 
            // jz
            // 
            this.jz.DataPropertyName = "jz";
            this.jz.HeaderText = "净重";
            this.jz.Name = "jz";
            // 
            // sfdj
            // 
            this.sfdj.DataPropertyName = "sfdj";
            this.sfdj.HeaderText = "拆箱单价";
            this.sfdj.Name = "sfdj";
            // 
            // jzxh
            // 
            this.jzxh.DataPropertyName = "jzxh";
            this.jzxh.HeaderText = "拆箱总价";
            this.jzxh.Name = "jzxh";
            // 
            // cj_type
            // 
            this.cj_type.DataPropertyName = "cj_type";
            this.cj_type.HeaderText = "成交方式";
            this.cj_type.Name = "cj_type";
            // 
            // bf
            // 
            this.bf.DataPropertyName = "bf";
            this.bf.HeaderText = "保费";
            this.bf.Name = "bf";
            // 
            // zf
            // 
            this.zf.DataPropertyName = "zf";
            this.zf.HeaderText = "杂费";
            this.zf.Name = "zf";
            // 
            // ydg
            // 
            this.ydg.DataPropertyName = "ydg";
            this.ydg.HeaderText = "原代号";
            this.ydg.Name = "ydg";
            // 
            // jnhydname
            // 
            this.jnhydname.DataPropertyName = "jnhydname";
            this.jnhydname.HeaderText = "进出境运输方式";
            this.jnhydname.Name = "jnhydname";
            // 
            // ysfsname
            // 
            this.ysfsname.DataPropertyName = "ysfsname";
            this.ysfsname.HeaderText = "运输方式";
            this.ysfsname.Name = "ysfsname";
            // 
            // jnhyd
            // 
            this.jnhyd.DataPropertyName = "jnhyd";
            this.jnhyd.HeaderText = "进出境运输方式（企业招商引资新规定的进出境方式）";
            this.jnhyd.Name = "jnhyd";
            // 
            // bgd_no
            // 
            this.bgd_no.DataPropertyName = "bgd_no";
            this.bgd_no.HeaderText = "报关单号";
            this.bgd_no.Name = "bgd_no";
            // 
            // sb_date
            // 
            this.sb_date.DataPropertyName = "sb_date";
            this.sb_date.HeaderText = "申报日期";
            this.sb_date.Name = "sb_date";
            // 
            // lj_date
            // 
            this.lj_date.DataPropertyName = "lj_date";
            this.lj_date.HeaderText = "离境日期";
            this.lj_date.Name = "lj_date";
            // 
            // fhdwmc
            // 
            this.fhdwmc.DataPropertyName = "fhdwmc";
            this.fhdwmc.HeaderText = "发货单位中文名称";
            this.fhdwmc.Name = "fhdwmc";
            // 
            // sbdwmc
            // 
            this.sbdwmc.DataPropertyName = "sbdwmc";
            this.sbdwmc.HeaderText = "收货单位（即境外客户名称）";
            this.sbdwmc.Name = "sbdwmc";
            // 
            // bzzlname
            // 
            this.bzzlname.DataPropertyName = "bzzlname";
            this.bzzlname.HeaderText = "币种";
            this.bzzlname.Name = "bzzlname";
            // 
            // hgdjc_no
            // 
            this.hgdjc_no.DataPropertyName = "hgdjc_no";
            this.hgdjc_no.HeaderText = "海关单据编号";
            this.hgdjc_no.Name = "hgdjc_no";
            // 
            // traf_name
            // 
            this.traf_name.DataPropertyName = "traf_name";
            this.traf_name.HeaderText = "运输工具名称";
            this.traf_name.Name = "traf_name";
            // 
            // yd_no
            // 
            this.yd_no.DataPropertyName = "yd_no";
            this.yd_no.HeaderText = "运单号";
            this.yd_no.Name = "yd_no";
            // 
            // ysfs
            // 
            this.ysfs.DataPropertyName = "ysfs";
            this.ysfs.HeaderText = "运输方式";
            this.ysfs.Name = "ysfs";
            // 
            // jh_name
            // 
            this.jh_name.DataPropertyName = "jh_name";
            this.jh_name.HeaderText = "进口货物收货单位";
            this.jh_name.Name = "jh_name";
            // 
            // tdcode
            // 
            this.tdcode.DataPropertyName = "tdcode";
            this.tdcode.HeaderText = "出口国编码";
            this.tdcode.Name = "tdcode";
            // 
            // zygname
            // 
            this.zygname.DataPropertyName = "zygname";
            this.zygname.HeaderText = "货物贸易方式";
            this.zygname.Name = "zygname";
            // 
            // zyg
            // 
            this.zyg.DataPropertyName = "zyg";
            this.zyg.HeaderText = "货物贸易方式（企业招商引资新规定的贸易方式）";
            this.zyg.Name = "zyg";
            // 
            // sbdwbm
            // 
            this.sbdwbm.DataPropertyName = "sbdwbm";
            this.sbdwbm.HeaderText = "收货单位十位编码";
            this.sbdwbm.Name = "sbdwbm";
            // 
            // fhdwbm
            // 
            this.fhdwbm.DataPropertyName = "fhdwbm";
            this.fhdwbm.HeaderText = "发货单位";
            this.fhdwbm.Name = "fhdwbm";
            // 
            // bzzl
            // 
            this.bzzl.DataPropertyName = "bzzl";
            this.bzzl.HeaderText = "币制";
            this.bzzl.Name = "bzzl";
            // 
            // xkz_no
            // 
            this.xkz_no.DataPropertyName = "xkz_no";
            this.xkz_no.HeaderText = "许可证号";
            this.xkz_no.Name = "xkz_no";
            // 
            // zmxzname
            // 
            this.zmxzname.DataPropertyName = "zmxzname";
            this.zmxzname.HeaderText = "征免性质";
            this.zmxzname.Name = "zmxzname";
            // 
            // hxd_no
            // 
            this.hxd_no.DataPropertyName = "hxd_no";
            this.hxd_no.HeaderText = "核销单号";
            this.hxd_no.Name = "hxd_no";
            // 
            // zmxz
            // 
            this.zmxz.DataPropertyName = "zmxz";
            this.zmxz.HeaderText = "征免性质";
            this.zmxz.Name = "zmxz";
            // 
            // jydwbm
            // 
            this.jydwbm.DataPropertyName = "jydwbm";
            this.jydwbm.HeaderText = "经营单位";
            this.jydwbm.Name = "jydwbm";
            // 
            // ETRIMP_CustomsDeclarationForExportReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.dgvData);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.ETRIMP_CustomsDeclarationForExportReportViewer);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ETRIMP_CustomsDeclarationForExportReport";
            this.Size = new System.Drawing.Size(735, 345);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvData)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Microsoft.Reporting.WinForms.ReportViewer ETRIMP_CustomsDeclarationForExportReportViewer;
        private System.Windows.Forms.Label lblOutRemark;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.DataGridView dgvData;
        private System.Windows.Forms.DataGridViewTextBoxColumn ydgname;
        private System.Windows.Forms.DataGridViewTextBoxColumn jh_type;
        private System.Windows.Forms.DataGridViewTextBoxColumn note;
        private System.Windows.Forms.DataGridViewTextBoxColumn kaname;
        private System.Windows.Forms.DataGridViewTextBoxColumn tdname;
        private System.Windows.Forms.DataGridViewTextBoxColumn kacode;
        private System.Windows.Forms.DataGridViewTextBoxColumn ht_no;
        private System.Windows.Forms.DataGridViewTextBoxColumn yf;
        private System.Windows.Forms.DataGridViewTextBoxColumn js;
        private System.Windows.Forms.DataGridViewTextBoxColumn mz;
        private System.Windows.Forms.DataGridViewTextBoxColumn jz;
        private System.Windows.Forms.DataGridViewTextBoxColumn sfdj;
        private System.Windows.Forms.DataGridViewTextBoxColumn jzxh;
        private System.Windows.Forms.DataGridViewTextBoxColumn cj_type;
        private System.Windows.Forms.DataGridViewTextBoxColumn bf;
        private System.Windows.Forms.DataGridViewTextBoxColumn zf;
        private System.Windows.Forms.DataGridViewTextBoxColumn ydg;
        private System.Windows.Forms.DataGridViewTextBoxColumn jnhydname;
        private System.Windows.Forms.DataGridViewTextBoxColumn ysfsname;
        private System.Windows.Forms.DataGridViewTextBoxColumn jnhyd;
        private System.Windows.Forms.DataGridViewTextBoxColumn bgd_no;
        private System.Windows.Forms.DataGridViewTextBoxColumn sb_date;
        private System.Windows.Forms.DataGridViewTextBoxColumn lj_date;
        private System.Windows.Forms.DataGridViewTextBoxColumn fhdwmc;
        private System.Windows.Forms.DataGridViewTextBoxColumn sbdwmc;
        private System.Windows.Forms.DataGridViewTextBoxColumn bzzlname;
        private System.Windows.Forms.DataGridViewTextBoxColumn hgdjc_no;
        private System.Windows.Forms.DataGridViewTextBoxColumn traf_name;
        private System.Windows.Forms.DataGridViewTextBoxColumn yd_no;
        private System.Windows.Forms.DataGridViewTextBoxColumn ysfs;
        private System.Windows.Forms.DataGridViewTextBoxColumn jh_name;
        private System.Windows.Forms.DataGridViewTextBoxColumn tdcode;
        private System.Windows.Forms.DataGridViewTextBoxColumn zygname;
        private System.Windows.Forms.DataGridViewTextBoxColumn zyg;
        private System.Windows.Forms.DataGridViewTextBoxColumn sbdwbm;
        private System.Windows.Forms.DataGridViewTextBoxColumn fhdwbm;
        private System.Windows.Forms.DataGridViewTextBoxColumn bzzl;
        private System.Windows.Forms.DataGridViewTextBoxColumn xkz_no;
        private System.Windows.Forms.DataGridViewTextBoxColumn zmxzname;
        private System.Windows.Forms.DataGridViewTextBoxColumn hxd_no;
        private System.Windows.Forms.DataGridViewTextBoxColumn zmxz;
        private System.Windows.Forms.DataGridViewTextBoxColumn jydwbm;
    }
}
