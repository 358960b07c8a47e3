/*
 * Builds a fixed-layout export customs declaration form from one ExportDeclarationData object and
 * shows its item lines in a grid. The constructor runs InitializeComponent first and sets a 779 by
 * 662 size. It then copies each field into a text box: code/name pairs go through JoinNonEmpty,
 * zero numbers and DateTime.MinValue dates become blank, and a few pairs are always joined with a
 * hyphen. BindDeclarationItems binds the item list and, when there is one, recomputes the
 * control's height from the grid and footer positions. The grid handlers re-measure rows for
 * wrapped text and clear any selection, and Dispose releases the component container.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Data;

namespace ETRIMP_ControlLibrary
{
    public partial class BELMETRA_CustomsDeclarationForExportReport : UserControl
    {
        /// <summary>
        /// Holds designer components; Dispose releases it only when it is non-null and disposing is
        /// true.
        /// </summary>
        private IContainer components;
        private BELMETRA_TextBox ReferenceBox;
        private BELMETRA_TextBox ShipmentDateBox;
        private BELMETRA_TextBox DeclarationDateBox;
        private Panel HeaderPanel;
        private BELMETRA_TextBox CustomerNameBox;
        private Label CustomerNameLabel;
        private Label ReferenceLabel;
        private Label DeclarationDateLabel;
        private BELMETRA_TextBox ConsigneeBox;
        private Label ConsigneeLabel;
        private BELMETRA_TextBox CountryBox;
        private Label CountryLabel;
        private Panel CountryPanel;
        private BELMETRA_TextBox PortBox;
        private Label PortLabel;
        private Panel PortPanel;
        private BELMETRA_TextBox VesselBox;
        private Label VesselLabel;
        private Panel VesselPanel;
        private BELMETRA_TextBox VoyageBox;
        private Label VoyageLabel;
        private Panel VoyagePanel;
        private BELMETRA_TextBox ContainerBox;
        private Label ContainerLabel;
        private Panel ContainerPanel;
        private BELMETRA_TextBox SealBox;
        private Label SealLabel;
        private Panel SealPanel;
        private BELMETRA_TextBox WeightBox;
        private Label WeightLabel;
        private Panel WeightPanel;
        private BELMETRA_TextBox PackageCountBox;
        private Label PackageCountLabel;
        private BELMETRA_TextBox InvoiceNumberBox;
        private BELMETRA_TextBox ValueBox;
        private Label ValueLabel;
        private BELMETRA_TextBox CurrencyBox;
        private Label CurrencyLabel;
        private Label DescriptionLabel;
        private BELMETRA_TextBox DescriptionBox;
        private Label QuantityLabel;
        private BELMETRA_TextBox QuantityBox;
        private Label UnitLabel;
        private Label TaxLabel;
        private BELMETRA_TextBox TaxBox;
        private Label GrossWeightLabel;
        private BELMETRA_TextBox GrossWeightBox;
        private Label NetWeightLabel;
        private Label VolumeLabel;
        private BELMETRA_TextBox VolumeBox;
        private Label MarksLabel;
        private BELMETRA_TextBox PalletBox;
        private Label PalletLabel;
        private BELMETRA_TextBox CartonBox;
        private Label CartonLabel;
        /// <summary>
        /// Grid for the declaration's item lines, bound to the ExportDeclarationItems list; the
        /// nine column fields that follow belong to it.
        /// </summary>
        private DataGridView ItemsGrid;
        private DataGridViewTextBoxColumn ItemNumberColumn;
        private DataGridViewTextBoxColumn HsCodeColumn;
        private DataGridViewTextBoxColumn ItemDescriptionColumn;
        private DataGridViewTextBoxColumn QuantityColumn;
        private DataGridViewTextBoxColumn UnitColumn;
        private DataGridViewTextBoxColumn UnitPriceColumn;
        private DataGridViewTextBoxColumn AmountColumn;
        private DataGridViewTextBoxColumn OriginColumn;
        private DataGridViewTextBoxColumn NetWeightColumn;
        private BELMETRA_TextBox ExporterBox;
        private Label ExporterLabel;
        private BELMETRA_TextBox ExporterAddressBox;
        private Label ExporterAddressLabel;
        private BELMETRA_TextBox ImporterBox;
        private Label ImporterLabel;
        private BELMETRA_TextBox FreightBox;
        private Label FreightLabel;
        private BELMETRA_TextBox LicenseBox;
        private Label LicenseLabel;
        private BELMETRA_TextBox InsuranceBox;
        private Label InsuranceLabel;
        private BELMETRA_TextBox TotalBox;
        private Label TotalLabel;
        private BELMETRA_TextBox NetWeightBox;
        private Label NetWeightSummaryLabel;
        private BELMETRA_TextBox ShipperBox;
        private Label ShipperLabel;
        private BELMETRA_TextBox ModeBox;
        private Label ModeLabel;
        private BELMETRA_TextBox PlaceBox;
        private Label PlaceLabel;
        private BELMETRA_TextBox TermsBox;
        private Label TermsLabel;
        private BELMETRA_TextBox CountryOfOriginBox;
        private Label CountryOfOriginLabel;
        private BELMETRA_TextBox StatusBox;
        private Label StatusLabel;
        private BELMETRA_TextBox ConsignorBox;
        private Label ConsignorLabel;
        private BELMETRA_TextBox ExchangeRateBox;
        private Label ExchangeRateLabel;
        private BELMETRA_TextBox NotesBox;
        private Label NotesLabel;
        private BELMETRA_TextBox DeclarantBox;
        private Label DeclarantLabel;
        private BELMETRA_TextBox ReleaseBox;
        private Label ReleaseLabel;
        private BELMETRA_TextBox CommentBox;
        private Label CommentLabel;
        private BELMETRA_TextBox LocationBox;
        private Label LocationLabel;
        private BELMETRA_TextBox ExportReasonBox;
        private Label ExportReasonLabel;
        private Label ShipToLabel;
        private BELMETRA_TextBox ShipToBox;
        private Label ShipToCountryLabel;
        private Label TitleLabel;
        private Label FooterLabel;
        private Panel FooterPanel;
        private Panel MainPanel;

        /// <summary>
        /// Null data is allowed: the form then shows an unbound grid and a blank customer name, and
        /// its height stays at 662. Setting box text before InitializeComponent would dereference
        /// fields that are still null, since nothing else here assigns them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public BELMETRA_CustomsDeclarationForExportReport(ExportDeclarationData ed)
        {
            // ΠΡΕΠΕΙ ΝΑ ΞΕΚΙΝΑΕΙ ΜΕ ΑΥΤΟ 
            InitializeComponent();

            // Default size. BindDeclarationItems runs later and overwrites Height when an item
            // list exists, so 662 only survives when there is no data or no list.
            Width = 779;
            Height = 662;

            if (ed != null)
            {
                ReferenceBox.Text = ed.Reference;
                // Unlike the JoinNonEmpty fields, this line and DeclarantBox always insert the
                // hyphen, so two empty parts show as "-".
                ExportReasonBox.Text = ed.BusinessUnitCode + "-" + ed.jydwmc;
                DeclarantBox.Text = ed.DeclarantCode + "-" + ed.DeclarantName;
                // Each code/name pair is shown as the code followed by whatever JoinNonEmpty
                // returns for it. For example, code "A" and name "B" give "A-B" when neither check
                // in JoinNonEmpty fires.
                CountryBox.Text = ed.CountryCode + JoinNonEmpty(ed.CountryCode, ed.CountryName);
                LocationBox.Text = ed.LocationCode + JoinNonEmpty(ed.LocationCode, ed.LocationName);
                ConsignorBox.Text = ed.ConsignorCode + JoinNonEmpty(ed.ConsignorCode, ed.ConsignorName);
                PlaceBox.Text = ed.PlaceCode + JoinNonEmpty(ed.PlaceCode, ed.PlaceName);
                CountryOfOriginBox.Text = ed.OriginCountryCode + JoinNonEmpty(ed.OriginCountryCode, ed.OriginCountryName);
                NotesBox.Text = ed.NoteCode + JoinNonEmpty(ed.NoteCode, ed.NoteName);
                TermsBox.Text = ed.TermsCode + JoinNonEmpty(ed.TermsCode, ed.TermsName);

                // DateTime.MinValue means no date and leaves the box blank; any other date is
                // formatted with pzf.DateFormat.
                DeclarationDateBox.Text = ed.DeclarationDate == DateTime.MinValue ? "" : ed.DeclarationDate.ToString(pzf.DateFormat);
                ShipmentDateBox.Text = ed.ShipmentDate == DateTime.MinValue ? "" : ed.ShipmentDate.ToString(pzf.DateFormat);
                LicenseBox.Text = ed.LicenseCode + JoinNonEmpty(ed.LicenseCode, ed.LicenseName);

                ConsigneeBox.Text = ed.Consignee;
                CommentBox.Text = ed.Comment;
                ReleaseBox.Text = ed.Release;
                ExchangeRateBox.Text = ed.ExchangeRateCode + JoinNonEmpty(ed.ExchangeRateCode, ed.ExchangeRateName);
                StatusBox.Text = ed.Status;
                ModeBox.Text = ed.Mode;
                ShipperBox.Text = ed.Shipper;

                //blank if = 0
                NetWeightBox.Text = ed.NetWeight == 0 ? "" : ed.NetWeight.ToString();
                CartonBox.Text = ed.CartonCount == 0 ? "" : ed.CartonCount.ToString();
                PalletBox.Text = ed.PalletCount == 0 ? "" : ed.PalletCount.ToString();
                TotalBox.Text = ed.Total;

                // As with the weight and counts above, a zero amount is shown blank, so a real
                // zero and a missing value look the same on the form.
                InsuranceBox.Text = ed.Insurance == 0 ? "" : ed.Insurance.ToString();
                FreightBox.Text = ed.Freight == 0 ? "" : ed.Freight.ToString();
                VolumeBox.Text = ed.Volume == 0 ? "" : ed.Volume.ToString();
                ExporterAddressBox.Text = ed.ExporterAddress;

                // When the customer number's text form is non-empty, it is appended after the
                // name, e.g. name "N" and number "12" give "N-12"; otherwise the name stands
                // alone.
                if (ed.CustomerNumber.ToString() != "")
                {
                    CustomerNameBox.Text = ed.CustomerName + "-" + ed.CustomerNumber;
                }
                else
                {
                    CustomerNameBox.Text = ed.CustomerName;
                }

                // The prefix and number are always joined, so with both empty the box shows just
                // "-".
                InvoiceNumberBox.Text = ed.InvoicePrefix + "-" + ed.InvoiceNumber;

                // The list may be null; BindDeclarationItems then leaves the grid unbound and the
                // size unchanged.
                BindDeclarationItems(ed.ExportDeclarationItems);
            }
            else
            {
                // Without data, the grid is unbound and the customer box is blanked; every other
                // box keeps whatever text it already had.
                ItemsGrid.DataSource = null;
                CustomerNameBox.Text = "";
            }

            // Set in both branches, so the columns stretch across the grid width whether or not
            // anything was bound.
            ItemsGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnGridPaint(object sender, PaintEventArgs e)
        {
            // Runs on every repaint. Rows are re-measured so the wrapped text enabled in
            // BindDeclarationItems fits, and any selection the binding made is cleared so no row
            // shows highlighted.
            ItemsGrid.AutoResizeRows();
            ItemsGrid.ClearSelection();
            ItemsGrid.Visible = true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnGridLoaded(object sender, EventArgs e)
        {
            // The sender is cast rather than using ItemsGrid directly, so the handler does nothing
            // when raised by anything other than a DataGridView.
            DataGridView myDataGrid = sender as DataGridView;
            if (myDataGrid != null) myDataGrid.ClearSelection();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void BindDeclarationItems(IList<ShowExportDeclaration> items)
        {
            if (items != null)
            {
                // Wrapping is turned on before binding so long descriptions can span several lines
                // once rows are auto-sized in OnGridPaint.
                ItemsGrid.RowsDefaultCellStyle.WrapMode = DataGridViewTriState.True;
                ItemsGrid.DataSource = items;
                // Fits the control to the grid: grid top plus grid height plus the footer label's
                // Y offset, e.g. 300 + 200 + 40 = 540.
                this.Height = ItemsGrid.Location.Y + ItemsGrid.Height + FooterLabel.Location.Y;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private string JoinNonEmpty(String a, String b)
        {
            // Returns the text that follows the code. It returns an empty string when
            // pzf.IsNOtNumber holds for the name, the bare name when it holds for the code, and
            // otherwise the name with a leading hyphen. The name is tested first, so it wins when
            // both checks hold.
            if (pzf.IsNOtNumber(b)) return "";
            if (pzf.IsNOtNumber(a)) return b;
            return ("-" + b);

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, while base.Dispose
            // always runs so the control's own resources are freed.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }


    }
}
