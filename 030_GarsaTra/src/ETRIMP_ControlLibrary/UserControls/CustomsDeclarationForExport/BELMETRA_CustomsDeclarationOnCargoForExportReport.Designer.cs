namespace ETRIMP_ControlLibrary.UserControls.CustomsDeclarationForExport
{
    partial class BELMETRA_CustomsDeclarationOnCargoForExportReport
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
            this.txtduizaoling = new System.Windows.Forms.TextBox();
            this.labelduizaoling = new System.Windows.Forms.Label();
            this.txtpifuman = new System.Windows.Forms.TextBox();
            this.labelpifuman = new System.Windows.Forms.Label();
            this.txtxieqiuman = new System.Windows.Forms.TextBox();
            this.labelxieqiuman = new System.Windows.Forms.Label();
            this.txtlingruzuo = new System.Windows.Forms.TextBox();
            this.labellingruzuo = new System.Windows.Forms.Label();
            this.txtsuankongze = new System.Windows.Forms.TextBox();
            this.labelsuankongze = new System.Windows.Forms.Label();
            this.txtdiyiguishilv = new System.Windows.Forms.TextBox();
            this.labeldiyiguishilv = new System.Windows.Forms.Label();
            this.txttianerguishilv = new System.Windows.Forms.TextBox();
            this.labeltianerguishilv = new System.Windows.Forms.Label();
            this.txtqudiyiguishilv = new System.Windows.Forms.TextBox();
            this.labelqudiyiguishilv = new System.Windows.Forms.Label();
            this.txtqutianerguishilv = new System.Windows.Forms.TextBox();
            this.labelqutianerguishilv = new System.Windows.Forms.Label();
            this.txtshuijinhao = new System.Windows.Forms.TextBox();
            this.labelshuijinhao = new System.Windows.Forms.Label();
            this.txtbaoguancundianhao = new System.Windows.Forms.TextBox();
            this.labelbaoguancundianhao = new System.Windows.Forms.Label();
            this.txtguandanhaoma = new System.Windows.Forms.TextBox();
            this.labelguandanhaoma = new System.Windows.Forms.Label();
            this.txtjinguankouanbianhao = new System.Windows.Forms.TextBox();
            this.labeljinguankouanbianhao = new System.Windows.Forms.Label();
            this.txtkasshi = new System.Windows.Forms.TextBox();
            this.labelkasshi = new System.Windows.Forms.Label();
            this.txtspxh = new System.Windows.Forms.TextBox();
            this.labelspxh = new System.Windows.Forms.Label();
            this.txtguizhongnashuimingcheng = new System.Windows.Forms.TextBox();
            this.labelguizhongnashuimingcheng = new System.Windows.Forms.Label();
            this.txtjingyingdanwei = new System.Windows.Forms.TextBox();
            this.labeljingyingdanwei = new System.Windows.Forms.Label();
            this.txtyunjidai = new System.Windows.Forms.TextBox();
            this.labelyunjidai = new System.Windows.Forms.Label();
            this.txtjinkoukoujidai = new System.Windows.Forms.TextBox();
            this.labeljinkoukoujidai = new System.Windows.Forms.Label();
            this.txtmude = new System.Windows.Forms.TextBox();
            this.labelmude = new System.Windows.Forms.Label();
            this.txtbaoguanyaoqiu = new System.Windows.Forms.TextBox();
            this.labelbaoguanyaoqiu = new System.Windows.Forms.Label();
            this.txtyijinhao = new System.Windows.Forms.TextBox();
            this.labelyijinhao = new System.Windows.Forms.Label();
            this.txtdizhi = new System.Windows.Forms.TextBox();
            this.labeldizhi = new System.Windows.Forms.Label();
            this.txtfenhao = new System.Windows.Forms.TextBox();
            this.labelfenhao = new System.Windows.Forms.Label();
            this.txtjiaoyifangshi = new System.Windows.Forms.TextBox();
            this.labeljiaoyifangshi = new System.Windows.Forms.Label();
            this.txtguanzhi = new System.Windows.Forms.TextBox();
            this.labelguanzhi = new System.Windows.Forms.Label();
            this.txtbaoguanxinxi = new System.Windows.Forms.TextBox();
            this.labelbaoguanxinxi = new System.Windows.Forms.Label();
            this.txtbeizhu = new System.Windows.Forms.TextBox();
            this.labelbeizhu = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // txtduizaoling
            // 
            this.txtduizaoling.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtduizaoling.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtduizaoling.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtduizaoling.Location = new System.Drawing.Point(137, 28);
            this.txtduizaoling.Name = "txtduizaoling";
            this.txtduizaoling.ReadOnly = true;
            this.txtduizaoling.Size = new System.Drawing.Size(181, 16);
            this.txtduizaoling.TabIndex = 370;
            this.txtduizaoling.TabStop = false;
            // 
            // labelduizaoling
            // 
            this.labelduizaoling.BackColor = System.Drawing.Color.White;
            this.labelduizaoling.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelduizaoling.Location = new System.Drawing.Point(-10, 27);
            this.labelduizaoling.Name = "labelduizaoling";
            this.labelduizaoling.Size = new System.Drawing.Size(149, 21);
            this.labelduizaoling.TabIndex = 369;
            this.labelduizaoling.Text = "兑账令";
            this.labelduizaoling.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtpifuman
            // 
            this.txtpifuman.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtpifuman.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtpifuman.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtpifuman.Location = new System.Drawing.Point(137, 63);
            this.txtpifuman.Name = "txtpifuman";
            this.txtpifuman.ReadOnly = true;
            this.txtpifuman.Size = new System.Drawing.Size(181, 16);
            this.txtpifuman.TabIndex = 374;
            this.txtpifuman.TabStop = false;
            // 
            // labelpifuman
            // 
            this.labelpifuman.BackColor = System.Drawing.Color.White;
            this.labelpifuman.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelpifuman.Location = new System.Drawing.Point(-10, 62);
            this.labelpifuman.Name = "labelpifuman";
            this.labelpifuman.Size = new System.Drawing.Size(149, 21);
            this.labelpifuman.TabIndex = 373;
            this.labelpifuman.Text = "批复文";
            this.labelpifuman.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtxieqiuman
            // 
            this.txtxieqiuman.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtxieqiuman.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtxieqiuman.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtxieqiuman.Location = new System.Drawing.Point(137, 99);
            this.txtxieqiuman.Name = "txtxieqiuman";
            this.txtxieqiuman.ReadOnly = true;
            this.txtxieqiuman.Size = new System.Drawing.Size(181, 16);
            this.txtxieqiuman.TabIndex = 378;
            this.txtxieqiuman.TabStop = false;
            // 
            // labelxieqiuman
            // 
            this.labelxieqiuman.BackColor = System.Drawing.Color.White;
            this.labelxieqiuman.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelxieqiuman.Location = new System.Drawing.Point(-10, 98);
            this.labelxieqiuman.Name = "labelxieqiuman";
            this.labelxieqiuman.Size = new System.Drawing.Size(149, 21);
            this.labelxieqiuman.TabIndex = 377;
            this.labelxieqiuman.Text = "许可文";
            this.labelxieqiuman.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtlingruzuo
            // 
            this.txtlingruzuo.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtlingruzuo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtlingruzuo.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtlingruzuo.Location = new System.Drawing.Point(137, 134);
            this.txtlingruzuo.Name = "txtlingruzuo";
            this.txtlingruzuo.ReadOnly = true;
            this.txtlingruzuo.Size = new System.Drawing.Size(181, 16);
            this.txtlingruzuo.TabIndex = 382;
            this.txtlingruzuo.TabStop = false;
            // 
            // labellingruzuo
            // 
            this.labellingruzuo.BackColor = System.Drawing.Color.White;
            this.labellingruzuo.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labellingruzuo.Location = new System.Drawing.Point(-10, 133);
            this.labellingruzuo.Name = "labellingruzuo";
            this.labellingruzuo.Size = new System.Drawing.Size(149, 21);
            this.labellingruzuo.TabIndex = 381;
            this.labellingruzuo.Text = "领（入）证";
            this.labellingruzuo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtsuankongze
            // 
            this.txtsuankongze.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtsuankongze.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtsuankongze.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtsuankongze.Location = new System.Drawing.Point(137, 171);
            this.txtsuankongze.Name = "txtsuankongze";
            this.txtsuankongze.ReadOnly = true;
            this.txtsuankongze.Size = new System.Drawing.Size(181, 16);
            this.txtsuankongze.TabIndex = 386;
            this.txtsuankongze.TabStop = false;
            // 
            // labelsuankongze
            // 
            this.labelsuankongze.BackColor = System.Drawing.Color.White;
            this.labelsuankongze.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelsuankongze.Location = new System.Drawing.Point(-10, 170);
            this.labelsuankongze.Name = "labelsuankongze";
            this.labelsuankongze.Size = new System.Drawing.Size(149, 21);
            this.labelsuankongze.TabIndex = 385;
            this.labelsuankongze.Text = "酸碱度";
            this.labelsuankongze.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtdiyiguishilv
            // 
            this.txtdiyiguishilv.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtdiyiguishilv.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtdiyiguishilv.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtdiyiguishilv.Location = new System.Drawing.Point(137, 206);
            this.txtdiyiguishilv.Name = "txtdiyiguishilv";
            this.txtdiyiguishilv.ReadOnly = true;
            this.txtdiyiguishilv.Size = new System.Drawing.Size(181, 16);
            this.txtdiyiguishilv.TabIndex = 390;
            this.txtdiyiguishilv.TabStop = false;
            // 
            // labeldiyiguishilv
            // 
            this.labeldiyiguishilv.BackColor = System.Drawing.Color.White;
            this.labeldiyiguishilv.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labeldiyiguishilv.Location = new System.Drawing.Point(-10, 205);
            this.labeldiyiguishilv.Name = "labeldiyiguishilv";
            this.labeldiyiguishilv.Size = new System.Drawing.Size(149, 21);
            this.labeldiyiguishilv.TabIndex = 389;
            this.labeldiyiguishilv.Text = "第一规弹率";
            this.labeldiyiguishilv.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txttianerguishilv
            // 
            this.txttianerguishilv.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txttianerguishilv.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txttianerguishilv.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txttianerguishilv.Location = new System.Drawing.Point(137, 242);
            this.txttianerguishilv.Name = "txttianerguishilv";
            this.txttianerguishilv.ReadOnly = true;
            this.txttianerguishilv.Size = new System.Drawing.Size(181, 16);
            this.txttianerguishilv.TabIndex = 394;
            this.txttianerguishilv.TabStop = false;
            // 
            // labeltianerguishilv
            // 
            this.labeltianerguishilv.BackColor = System.Drawing.Color.White;
            this.labeltianerguishilv.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labeltianerguishilv.Location = new System.Drawing.Point(-10, 241);
            this.labeltianerguishilv.Name = "labeltianerguishilv";
            this.labeltianerguishilv.Size = new System.Drawing.Size(149, 21);
            this.labeltianerguishilv.TabIndex = 393;
            this.labeltianerguishilv.Text = "第二規弹率";
            this.labeltianerguishilv.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtqudiyiguishilv
            // 
            this.txtqudiyiguishilv.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtqudiyiguishilv.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtqudiyiguishilv.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtqudiyiguishilv.Location = new System.Drawing.Point(137, 277);
            this.txtqudiyiguishilv.Name = "txtqudiyiguishilv";
            this.txtqudiyiguishilv.ReadOnly = true;
            this.txtqudiyiguishilv.Size = new System.Drawing.Size(181, 16);
            this.txtqudiyiguishilv.TabIndex = 398;
            this.txtqudiyiguishilv.TabStop = false;
            // 
            // labelqudiyiguishilv
            // 
            this.labelqudiyiguishilv.BackColor = System.Drawing.Color.White;
            this.labelqudiyiguishilv.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelqudiyiguishilv.Location = new System.Drawing.Point(-10, 276);
            this.labelqudiyiguishilv.Name = "labelqudiyiguishilv";
            this.labelqudiyiguishilv.Size = new System.Drawing.Size(149, 21);
            this.labelqudiyiguishilv.TabIndex = 397;
            this.labelqudiyiguishilv.Text = "去第一规弹率";
            this.labelqudiyiguishilv.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtqutianerguishilv
            // 
            this.txtqutianerguishilv.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtqutianerguishilv.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtqutianerguishilv.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtqutianerguishilv.Location = new System.Drawing.Point(137, 313);
            this.txtqutianerguishilv.Name = "txtqutianerguishilv";
            this.txtqutianerguishilv.ReadOnly = true;
            this.txtqutianerguishilv.Size = new System.Drawing.Size(181, 16);
            this.txtqutianerguishilv.TabIndex = 402;
            this.txtqutianerguishilv.TabStop = false;
            // 
            // labelqutianerguishilv
            // 
            this.labelqutianerguishilv.BackColor = System.Drawing.Color.White;
            this.labelqutianerguishilv.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelqutianerguishilv.Location = new System.Drawing.Point(-10, 312);
            this.labelqutianerguishilv.Name = "labelqutianerguishilv";
            this.labelqutianerguishilv.Size = new System.Drawing.Size(149, 21);
            this.labelqutianerguishilv.TabIndex = 401;
            this.labelqutianerguishilv.Text = "去第二规弹率";
            this.labelqutianerguishilv.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtshuijinhao
            // 
            this.txtshuijinhao.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtshuijinhao.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtshuijinhao.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtshuijinhao.Location = new System.Drawing.Point(137, 348);
            this.txtshuijinhao.Name = "txtshuijinhao";
            this.txtshuijinhao.ReadOnly = true;
            this.txtshuijinhao.Size = new System.Drawing.Size(181, 16);
            this.txtshuijinhao.TabIndex = 406;
            this.txtshuijinhao.TabStop = false;
            // 
            // labelshuijinhao
            // 
            this.labelshuijinhao.BackColor = System.Drawing.Color.White;
            this.labelshuijinhao.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelshuijinhao.Location = new System.Drawing.Point(-10, 347);
            this.labelshuijinhao.Name = "labelshuijinhao";
            this.labelshuijinhao.Size = new System.Drawing.Size(149, 21);
            this.labelshuijinhao.TabIndex = 405;
            this.labelshuijinhao.Text = "税金号";
            this.labelshuijinhao.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtbaoguancundianhao
            // 
            this.txtbaoguancundianhao.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtbaoguancundianhao.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtbaoguancundianhao.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtbaoguancundianhao.Location = new System.Drawing.Point(137, 384);
            this.txtbaoguancundianhao.Name = "txtbaoguancundianhao";
            this.txtbaoguancundianhao.ReadOnly = true;
            this.txtbaoguancundianhao.Size = new System.Drawing.Size(181, 16);
            this.txtbaoguancundianhao.TabIndex = 410;
            this.txtbaoguancundianhao.TabStop = false;
            // 
            // labelbaoguancundianhao
            // 
            this.labelbaoguancundianhao.BackColor = System.Drawing.Color.White;
            this.labelbaoguancundianhao.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelbaoguancundianhao.Location = new System.Drawing.Point(-10, 383);
            this.labelbaoguancundianhao.Name = "labelbaoguancundianhao";
            this.labelbaoguancundianhao.Size = new System.Drawing.Size(149, 21);
            this.labelbaoguancundianhao.TabIndex = 409;
            this.labelbaoguancundianhao.Text = "报关存档号";
            this.labelbaoguancundianhao.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtguandanhaoma
            // 
            this.txtguandanhaoma.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtguandanhaoma.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtguandanhaoma.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtguandanhaoma.Location = new System.Drawing.Point(137, 419);
            this.txtguandanhaoma.Name = "txtguandanhaoma";
            this.txtguandanhaoma.ReadOnly = true;
            this.txtguandanhaoma.Size = new System.Drawing.Size(181, 16);
            this.txtguandanhaoma.TabIndex = 414;
            this.txtguandanhaoma.TabStop = false;
            // 
            // labelguandanhaoma
            // 
            this.labelguandanhaoma.BackColor = System.Drawing.Color.White;
            this.labelguandanhaoma.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelguandanhaoma.Location = new System.Drawing.Point(-10, 418);
            this.labelguandanhaoma.Name = "labelguandanhaoma";
            this.labelguandanhaoma.Size = new System.Drawing.Size(149, 21);
            this.labelguandanhaoma.TabIndex = 413;
            this.labelguandanhaoma.Text = "关单号码";
            this.labelguandanhaoma.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtjinguankouanbianhao
            // 
            this.txtjinguankouanbianhao.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtjinguankouanbianhao.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtjinguankouanbianhao.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtjinguankouanbianhao.Location = new System.Drawing.Point(137, 456);
            this.txtjinguankouanbianhao.Name = "txtjinguankouanbianhao";
            this.txtjinguankouanbianhao.ReadOnly = true;
            this.txtjinguankouanbianhao.Size = new System.Drawing.Size(181, 16);
            this.txtjinguankouanbianhao.TabIndex = 418;
            this.txtjinguankouanbianhao.TabStop = false;
            // 
            // labeljinguankouanbianhao
            // 
            this.labeljinguankouanbianhao.BackColor = System.Drawing.Color.White;
            this.labeljinguankouanbianhao.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labeljinguankouanbianhao.Location = new System.Drawing.Point(-10, 455);
            this.labeljinguankouanbianhao.Name = "labeljinguankouanbianhao";
            this.labeljinguankouanbianhao.Size = new System.Drawing.Size(149, 21);
            this.labeljinguankouanbianhao.TabIndex = 417;
            this.labeljinguankouanbianhao.Text = "进关口岸编号";
            this.labeljinguankouanbianhao.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtkasshi
            // 
            this.txtkasshi.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtkasshi.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtkasshi.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtkasshi.Location = new System.Drawing.Point(137, 491);
            this.txtkasshi.Name = "txtkasshi";
            this.txtkasshi.ReadOnly = true;
            this.txtkasshi.Size = new System.Drawing.Size(181, 16);
            this.txtkasshi.TabIndex = 422;
            this.txtkasshi.TabStop = false;
            // 
            // labelkasshi
            // 
            this.labelkasshi.BackColor = System.Drawing.Color.White;
            this.labelkasshi.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelkasshi.Location = new System.Drawing.Point(-10, 490);
            this.labelkasshi.Name = "labelkasshi";
            this.labelkasshi.Size = new System.Drawing.Size(149, 21);
            this.labelkasshi.TabIndex = 421;
            this.labelkasshi.Text = "KAS修改记载";
            this.labelkasshi.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtspxh
            // 
            this.txtspxh.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtspxh.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtspxh.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtspxh.Location = new System.Drawing.Point(541, 28);
            this.txtspxh.Name = "txtspxh";
            this.txtspxh.ReadOnly = true;
            this.txtspxh.Size = new System.Drawing.Size(181, 16);
            this.txtspxh.TabIndex = 372;
            this.txtspxh.TabStop = false;
            // 
            // labelspxh
            // 
            this.labelspxh.BackColor = System.Drawing.Color.White;
            this.labelspxh.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelspxh.Location = new System.Drawing.Point(394, 27);
            this.labelspxh.Name = "labelspxh";
            this.labelspxh.Size = new System.Drawing.Size(149, 21);
            this.labelspxh.TabIndex = 371;
            this.labelspxh.Text = "随附单据";
            this.labelspxh.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtguizhongnashuimingcheng
            // 
            this.txtguizhongnashuimingcheng.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtguizhongnashuimingcheng.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtguizhongnashuimingcheng.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtguizhongnashuimingcheng.Location = new System.Drawing.Point(541, 63);
            this.txtguizhongnashuimingcheng.Name = "txtguizhongnashuimingcheng";
            this.txtguizhongnashuimingcheng.ReadOnly = true;
            this.txtguizhongnashuimingcheng.Size = new System.Drawing.Size(181, 16);
            this.txtguizhongnashuimingcheng.TabIndex = 376;
            this.txtguizhongnashuimingcheng.TabStop = false;
            // 
            // labelguizhongnashuimingcheng
            // 
            this.labelguizhongnashuimingcheng.BackColor = System.Drawing.Color.White;
            this.labelguizhongnashuimingcheng.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelguizhongnashuimingcheng.Location = new System.Drawing.Point(394, 62);
            this.labelguizhongnashuimingcheng.Name = "labelguizhongnashuimingcheng";
            this.labelguizhongnashuimingcheng.Size = new System.Drawing.Size(149, 21);
            this.labelguizhongnashuimingcheng.TabIndex = 375;
            this.labelguizhongnashuimingcheng.Text = "归/分类纳税名称";
            this.labelguizhongnashuimingcheng.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtjingyingdanwei
            // 
            this.txtjingyingdanwei.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtjingyingdanwei.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtjingyingdanwei.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtjingyingdanwei.Location = new System.Drawing.Point(541, 99);
            this.txtjingyingdanwei.Name = "txtjingyingdanwei";
            this.txtjingyingdanwei.ReadOnly = true;
            this.txtjingyingdanwei.Size = new System.Drawing.Size(181, 16);
            this.txtjingyingdanwei.TabIndex = 380;
            this.txtjingyingdanwei.TabStop = false;
            // 
            // labeljingyingdanwei
            // 
            this.labeljingyingdanwei.BackColor = System.Drawing.Color.White;
            this.labeljingyingdanwei.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labeljingyingdanwei.Location = new System.Drawing.Point(394, 98);
            this.labeljingyingdanwei.Name = "labeljingyingdanwei";
            this.labeljingyingdanwei.Size = new System.Drawing.Size(149, 21);
            this.labeljingyingdanwei.TabIndex = 379;
            this.labeljingyingdanwei.Text = "经营单位";
            this.labeljingyingdanwei.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtyunjidai
            // 
            this.txtyunjidai.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtyunjidai.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtyunjidai.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtyunjidai.Location = new System.Drawing.Point(541, 134);
            this.txtyunjidai.Name = "txtyunjidai";
            this.txtyunjidai.ReadOnly = true;
            this.txtyunjidai.Size = new System.Drawing.Size(181, 16);
            this.txtyunjidai.TabIndex = 384;
            this.txtyunjidai.TabStop = false;
            // 
            // labelyunjidai
            // 
            this.labelyunjidai.BackColor = System.Drawing.Color.White;
            this.labelyunjidai.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelyunjidai.Location = new System.Drawing.Point(394, 133);
            this.labelyunjidai.Name = "labelyunjidai";
            this.labelyunjidai.Size = new System.Drawing.Size(149, 21);
            this.labelyunjidai.TabIndex = 383;
            this.labelyunjidai.Text = "运及代";
            this.labelyunjidai.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtjinkoukoujidai
            // 
            this.txtjinkoukoujidai.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtjinkoukoujidai.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtjinkoukoujidai.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtjinkoukoujidai.Location = new System.Drawing.Point(541, 171);
            this.txtjinkoukoujidai.Name = "txtjinkoukoujidai";
            this.txtjinkoukoujidai.ReadOnly = true;
            this.txtjinkoukoujidai.Size = new System.Drawing.Size(181, 16);
            this.txtjinkoukoujidai.TabIndex = 388;
            this.txtjinkoukoujidai.TabStop = false;
            // 
            // labeljinkoukoujidai
            // 
            this.labeljinkoukoujidai.BackColor = System.Drawing.Color.White;
            this.labeljinkoukoujidai.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labeljinkoukoujidai.Location = new System.Drawing.Point(394, 170);
            this.labeljinkoukoujidai.Name = "labeljinkoukoujidai";
            this.labeljinkoukoujidai.Size = new System.Drawing.Size(149, 21);
            this.labeljinkoukoujidai.TabIndex = 387;
            this.labeljinkoukoujidai.Text = "进口口均代";
            this.labeljinkoukoujidai.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtmude
            // 
            this.txtmude.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtmude.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtmude.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtmude.Location = new System.Drawing.Point(541, 206);
            this.txtmude.Name = "txtmude";
            this.txtmude.ReadOnly = true;
            this.txtmude.Size = new System.Drawing.Size(181, 16);
            this.txtmude.TabIndex = 392;
            this.txtmude.TabStop = false;
            // 
            // labelmude
            // 
            this.labelmude.BackColor = System.Drawing.Color.White;
            this.labelmude.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelmude.Location = new System.Drawing.Point(394, 205);
            this.labelmude.Name = "labelmude";
            this.labelmude.Size = new System.Drawing.Size(149, 21);
            this.labelmude.TabIndex = 391;
            this.labelmude.Text = "茂德";
            this.labelmude.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtbaoguanyaoqiu
            // 
            this.txtbaoguanyaoqiu.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtbaoguanyaoqiu.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtbaoguanyaoqiu.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtbaoguanyaoqiu.Location = new System.Drawing.Point(541, 242);
            this.txtbaoguanyaoqiu.Name = "txtbaoguanyaoqiu";
            this.txtbaoguanyaoqiu.ReadOnly = true;
            this.txtbaoguanyaoqiu.Size = new System.Drawing.Size(181, 16);
            this.txtbaoguanyaoqiu.TabIndex = 396;
            this.txtbaoguanyaoqiu.TabStop = false;
            // 
            // labelbaoguanyaoqiu
            // 
            this.labelbaoguanyaoqiu.BackColor = System.Drawing.Color.White;
            this.labelbaoguanyaoqiu.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelbaoguanyaoqiu.Location = new System.Drawing.Point(394, 241);
            this.labelbaoguanyaoqiu.Name = "labelbaoguanyaoqiu";
            this.labelbaoguanyaoqiu.Size = new System.Drawing.Size(149, 21);
            this.labelbaoguanyaoqiu.TabIndex = 395;
            this.labelbaoguanyaoqiu.Text = "报关要求";
            this.labelbaoguanyaoqiu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtyijinhao
            // 
            this.txtyijinhao.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtyijinhao.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtyijinhao.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtyijinhao.Location = new System.Drawing.Point(541, 277);
            this.txtyijinhao.Name = "txtyijinhao";
            this.txtyijinhao.ReadOnly = true;
            this.txtyijinhao.Size = new System.Drawing.Size(181, 16);
            this.txtyijinhao.TabIndex = 400;
            this.txtyijinhao.TabStop = false;
            // 
            // labelyijinhao
            // 
            this.labelyijinhao.BackColor = System.Drawing.Color.White;
            this.labelyijinhao.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelyijinhao.Location = new System.Drawing.Point(394, 276);
            this.labelyijinhao.Name = "labelyijinhao";
            this.labelyijinhao.Size = new System.Drawing.Size(149, 21);
            this.labelyijinhao.TabIndex = 399;
            this.labelyijinhao.Text = "一金号";
            this.labelyijinhao.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtdizhi
            // 
            this.txtdizhi.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtdizhi.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtdizhi.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtdizhi.Location = new System.Drawing.Point(541, 313);
            this.txtdizhi.Name = "txtdizhi";
            this.txtdizhi.ReadOnly = true;
            this.txtdizhi.Size = new System.Drawing.Size(181, 16);
            this.txtdizhi.TabIndex = 404;
            this.txtdizhi.TabStop = false;
            // 
            // labeldizhi
            // 
            this.labeldizhi.BackColor = System.Drawing.Color.White;
            this.labeldizhi.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labeldizhi.Location = new System.Drawing.Point(394, 312);
            this.labeldizhi.Name = "labeldizhi";
            this.labeldizhi.Size = new System.Drawing.Size(149, 21);
            this.labeldizhi.TabIndex = 403;
            this.labeldizhi.Text = "地址";
            this.labeldizhi.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtfenhao
            // 
            this.txtfenhao.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtfenhao.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtfenhao.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtfenhao.Location = new System.Drawing.Point(541, 348);
            this.txtfenhao.Name = "txtfenhao";
            this.txtfenhao.ReadOnly = true;
            this.txtfenhao.Size = new System.Drawing.Size(181, 16);
            this.txtfenhao.TabIndex = 408;
            this.txtfenhao.TabStop = false;
            // 
            // labelfenhao
            // 
            this.labelfenhao.BackColor = System.Drawing.Color.White;
            this.labelfenhao.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelfenhao.Location = new System.Drawing.Point(394, 347);
            this.labelfenhao.Name = "labelfenhao";
            this.labelfenhao.Size = new System.Drawing.Size(149, 21);
            this.labelfenhao.TabIndex = 407;
            this.labelfenhao.Text = "分号";
            this.labelfenhao.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtjiaoyifangshi
            // 
            this.txtjiaoyifangshi.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtjiaoyifangshi.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtjiaoyifangshi.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtjiaoyifangshi.Location = new System.Drawing.Point(541, 384);
            this.txtjiaoyifangshi.Name = "txtjiaoyifangshi";
            this.txtjiaoyifangshi.ReadOnly = true;
            this.txtjiaoyifangshi.Size = new System.Drawing.Size(181, 16);
            this.txtjiaoyifangshi.TabIndex = 412;
            this.txtjiaoyifangshi.TabStop = false;
            // 
            // labeljiaoyifangshi
            // 
            this.labeljiaoyifangshi.BackColor = System.Drawing.Color.White;
            this.labeljiaoyifangshi.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labeljiaoyifangshi.Location = new System.Drawing.Point(394, 383);
            this.labeljiaoyifangshi.Name = "labeljiaoyifangshi";
            this.labeljiaoyifangshi.Size = new System.Drawing.Size(149, 21);
            this.labeljiaoyifangshi.TabIndex = 411;
            this.labeljiaoyifangshi.Text = "交易方式";
            this.labeljiaoyifangshi.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtguanzhi
            // 
            this.txtguanzhi.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtguanzhi.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtguanzhi.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtguanzhi.Location = new System.Drawing.Point(541, 419);
            this.txtguanzhi.Name = "txtguanzhi";
            this.txtguanzhi.ReadOnly = true;
            this.txtguanzhi.Size = new System.Drawing.Size(181, 16);
            this.txtguanzhi.TabIndex = 416;
            this.txtguanzhi.TabStop = false;
            // 
            // labelguanzhi
            // 
            this.labelguanzhi.BackColor = System.Drawing.Color.White;
            this.labelguanzhi.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelguanzhi.Location = new System.Drawing.Point(394, 418);
            this.labelguanzhi.Name = "labelguanzhi";
            this.labelguanzhi.Size = new System.Drawing.Size(149, 21);
            this.labelguanzhi.TabIndex = 415;
            this.labelguanzhi.Text = "关制";
            this.labelguanzhi.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtbaoguanxinxi
            // 
            this.txtbaoguanxinxi.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtbaoguanxinxi.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtbaoguanxinxi.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtbaoguanxinxi.Location = new System.Drawing.Point(541, 456);
            this.txtbaoguanxinxi.Name = "txtbaoguanxinxi";
            this.txtbaoguanxinxi.ReadOnly = true;
            this.txtbaoguanxinxi.Size = new System.Drawing.Size(181, 16);
            this.txtbaoguanxinxi.TabIndex = 420;
            this.txtbaoguanxinxi.TabStop = false;
            // 
            // labelbaoguanxinxi
            // 
            this.labelbaoguanxinxi.BackColor = System.Drawing.Color.White;
            this.labelbaoguanxinxi.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelbaoguanxinxi.Location = new System.Drawing.Point(394, 455);
            this.labelbaoguanxinxi.Name = "labelbaoguanxinxi";
            this.labelbaoguanxinxi.Size = new System.Drawing.Size(149, 21);
            this.labelbaoguanxinxi.TabIndex = 419;
            this.labelbaoguanxinxi.Text = "报关信息";
            this.labelbaoguanxinxi.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtbeizhu
            // 
            this.txtbeizhu.BackColor = System.Drawing.Color.FromArgb(229, 229, 229);
            this.txtbeizhu.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtbeizhu.Font = new System.Drawing.Font("Microsoft YaHei", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtbeizhu.Location = new System.Drawing.Point(541, 491);
            this.txtbeizhu.Name = "txtbeizhu";
            this.txtbeizhu.ReadOnly = true;
            this.txtbeizhu.Size = new System.Drawing.Size(181, 16);
            this.txtbeizhu.TabIndex = 424;
            this.txtbeizhu.TabStop = false;
            // 
            // labelbeizhu
            // 
            this.labelbeizhu.BackColor = System.Drawing.Color.White;
            this.labelbeizhu.Font = new System.Drawing.Font("Microsoft YaHei", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelbeizhu.Location = new System.Drawing.Point(394, 490);
            this.labelbeizhu.Name = "labelbeizhu";
            this.labelbeizhu.Size = new System.Drawing.Size(149, 21);
            this.labelbeizhu.TabIndex = 423;
            this.labelbeizhu.Text = "备注";
            this.labelbeizhu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Silver;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 783);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(795, 105);
            this.panel1.TabIndex = 425;
            // 
            // BELMETRA_CustomsDeclarationOnCargoForExportReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.txtbeizhu);
            this.Controls.Add(this.labelbeizhu);
            this.Controls.Add(this.txtkasshi);
            this.Controls.Add(this.labelkasshi);
            this.Controls.Add(this.txtbaoguanxinxi);
            this.Controls.Add(this.labelbaoguanxinxi);
            this.Controls.Add(this.txtjinguankouanbianhao);
            this.Controls.Add(this.labeljinguankouanbianhao);
            this.Controls.Add(this.txtguanzhi);
            this.Controls.Add(this.labelguanzhi);
            this.Controls.Add(this.txtguandanhaoma);
            this.Controls.Add(this.labelguandanhaoma);
            this.Controls.Add(this.txtjiaoyifangshi);
            this.Controls.Add(this.labeljiaoyifangshi);
            this.Controls.Add(this.txtbaoguancundianhao);
            this.Controls.Add(this.labelbaoguancundianhao);
            this.Controls.Add(this.txtfenhao);
            this.Controls.Add(this.labelfenhao);
            this.Controls.Add(this.txtshuijinhao);
            this.Controls.Add(this.labelshuijinhao);
            this.Controls.Add(this.txtdizhi);
            this.Controls.Add(this.labeldizhi);
            this.Controls.Add(this.txtqutianerguishilv);
            this.Controls.Add(this.labelqutianerguishilv);
            this.Controls.Add(this.txtyijinhao);
            this.Controls.Add(this.labelyijinhao);
            this.Controls.Add(this.txtqudiyiguishilv);
            this.Controls.Add(this.labelqudiyiguishilv);
            this.Controls.Add(this.txtbaoguanyaoqiu);
            this.Controls.Add(this.labelbaoguanyaoqiu);
            this.Controls.Add(this.txttianerguishilv);
            this.Controls.Add(this.labeltianerguishilv);
            this.Controls.Add(this.txtmude);
            this.Controls.Add(this.labelmude);
            this.Controls.Add(this.txtdiyiguishilv);
            this.Controls.Add(this.labeldiyiguishilv);
            this.Controls.Add(this.txtjinkoukoujidai);
            this.Controls.Add(this.labeljinkoukoujidai);
            this.Controls.Add(this.txtsuankongze);
            this.Controls.Add(this.labelsuankongze);
            this.Controls.Add(this.txtyunjidai);
            this.Controls.Add(this.labelyunjidai);
            this.Controls.Add(this.txtlingruzuo);
            this.Controls.Add(this.labellingruzuo);
            this.Controls.Add(this.txtjingyingdanwei);
            this.Controls.Add(this.labeljingyingdanwei);
            this.Controls.Add(this.txtxieqiuman);
            this.Controls.Add(this.labelxieqiuman);
            this.Controls.Add(this.txtguizhongnashuimingcheng);
            this.Controls.Add(this.labelguizhongnashuimingcheng);
            this.Controls.Add(this.txtpifuman);
            this.Controls.Add(this.labelpifuman);
            this.Controls.Add(this.txtspxh);
            this.Controls.Add(this.labelspxh);
            this.Controls.Add(this.txtduizaoling);
            this.Controls.Add(this.labelduizaoling);
            this.Name = "BELMETRA_CustomsDeclarationOnCargoForExportReport";
            this.Size = new System.Drawing.Size(795, 888);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txtduizaoling;
        private System.Windows.Forms.Label labelduizaoling;
        private System.Windows.Forms.TextBox txtpifuman;
        private System.Windows.Forms.Label labelpifuman;
        private System.Windows.Forms.TextBox txtxieqiuman;
        private System.Windows.Forms.Label labelxieqiuman;
        private System.Windows.Forms.TextBox txtlingruzuo;
        private System.Windows.Forms.Label labellingruzuo;
        private System.Windows.Forms.TextBox txtsuankongze;
        private System.Windows.Forms.Label labelsuankongze;
        private System.Windows.Forms.TextBox txtdiyiguishilv;
        private System.Windows.Forms.Label labeldiyiguishilv;
        private System.Windows.Forms.TextBox txttianerguishilv;
        private System.Windows.Forms.Label labeltianerguishilv;
        private System.Windows.Forms.TextBox txtqudiyiguishilv;
        private System.Windows.Forms.Label labelqudiyiguishilv;
        private System.Windows.Forms.TextBox txtqutianerguishilv;
        private System.Windows.Forms.Label labelqutianerguishilv;
        private System.Windows.Forms.TextBox txtshuijinhao;
        private System.Windows.Forms.Label labelshuijinhao;
        private System.Windows.Forms.TextBox txtbaoguancundianhao;
        private System.Windows.Forms.Label labelbaoguancundianhao;
        private System.Windows.Forms.TextBox txtguandanhaoma;
        private System.Windows.Forms.Label labelguandanhaoma;
        private System.Windows.Forms.TextBox txtjinguankouanbianhao;
        private System.Windows.Forms.Label labeljinguankouanbianhao;
        private System.Windows.Forms.TextBox txtkasshi;
        private System.Windows.Forms.Label labelkasshi;
        private System.Windows.Forms.TextBox txtspxh;
        private System.Windows.Forms.Label labelspxh;
        private System.Windows.Forms.TextBox txtguizhongnashuimingcheng;
        private System.Windows.Forms.Label labelguizhongnashuimingcheng;
        private System.Windows.Forms.TextBox txtjingyingdanwei;
        private System.Windows.Forms.Label labeljingyingdanwei;
        private System.Windows.Forms.TextBox txtyunjidai;
        private System.Windows.Forms.Label labelyunjidai;
        private System.Windows.Forms.TextBox txtjinkoukoujidai;
        private System.Windows.Forms.Label labeljinkoukoujidai;
        private System.Windows.Forms.TextBox txtmude;
        private System.Windows.Forms.Label labelmude;
        private System.Windows.Forms.TextBox txtbaoguanyaoqiu;
        private System.Windows.Forms.Label labelbaoguanyaoqiu;
        private System.Windows.Forms.TextBox txtyijinhao;
        private System.Windows.Forms.Label labelyijinhao;
        private System.Windows.Forms.TextBox txtdizhi;
        private System.Windows.Forms.Label labeldizhi;
        private System.Windows.Forms.TextBox txtfenhao;
        private System.Windows.Forms.Label labelfenhao;
        private System.Windows.Forms.TextBox txtjiaoyifangshi;
        private System.Windows.Forms.Label labeljiaoyifangshi;
        private System.Windows.Forms.TextBox txtguanzhi;
        private System.Windows.Forms.Label labelguanzhi;
        private System.Windows.Forms.TextBox txtbaoguanxinxi;
        private System.Windows.Forms.Label labelbaoguanxinxi;
        private System.Windows.Forms.TextBox txtbeizhu;
        private System.Windows.Forms.Label labelbeizhu;
        private System.Windows.Forms.Panel panel1;
    }
}
