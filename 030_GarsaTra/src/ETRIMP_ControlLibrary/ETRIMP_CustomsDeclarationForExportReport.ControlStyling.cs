/*
 * Static helpers that each take a WinForms object typed as object, cast it to the expected
 * control, band, column, cell style or text box type, and then set one property or make one call.
 * A few return a fixed color, a system color or a child collection instead. Every helper is marked
 * NoInlining, so the JIT keeps each one as a separate call. The helpers share no state, so the
 * caller sets the order: ResumeLayout and EndInit only complete a matching SuspendLayout or
 * BeginInit made earlier on the same object.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ETRIMP_Common;
using System.Runtime.CompilerServices;

namespace ETRIMP_ControlLibrary
{
    public partial class ETRIMP_CustomsDeclarationForExportReport : UserControl
    {
        #region Methods

        /// <summary>
        /// A wrong runtime type throws InvalidCastException at the cast. A null argument passes the
        /// cast and then throws NullReferenceException on the member access, as in every helper
        /// here. DataGridViewBand is the base of both rows and columns, so either one can be
        /// styled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBandDefaultCellStyle(object band, object style)
        {
            ((DataGridViewBand)band).DefaultCellStyle = (DataGridViewCellStyle)style;
        }

        /// <summary>
        /// Casting null to string succeeds, so a null text reaches HeaderText unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetColumnHeaderText(object column, object text)
        {
            ((DataGridViewColumn)column).HeaderText = (string)text;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetColumnName(object column, object name)
        {
            ((DataGridViewColumn)column).Name = (string)name;
        }

        /// <summary>
        /// ReadOnly on a band applies to the cells of that whole row or column.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetBandReadOnly(object band, bool readOnly)
        {
            ((DataGridViewBand)band).ReadOnly = readOnly;
        }

        /// <summary>
        /// DataGridViewColumn throws ArgumentOutOfRangeException for a width below the column's
        /// MinimumWidth.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetColumnWidth(object column, int width)
        {
            ((DataGridViewColumn)column).Width = width;
        }

        /// <summary>
        /// The format string is applied when cells display their values. For example, "N2" shows
        /// 1234.5 as 1,234.50 in an English culture.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCellStyleFormat(object style, object format)
        {
            ((DataGridViewCellStyle)style).Format = (string)format;
        }

        /// <summary>
        /// No cast is made here, so a value of any type is stored as the text or object shown for
        /// null cells.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCellStyleNullValue(object style, object nullValue)
        {
            ((DataGridViewCellStyle)style).NullValue = nullValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlPadding(object control, Padding padding)
        {
            ((Control)control).Padding = padding;
        }

        /// <summary>
        /// Color.Transparent has alpha 0. A control that does not support a transparent BackColor
        /// throws ArgumentException if this value is assigned to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color GetTransparentColor()
        {
            return Color.Transparent;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlFont(object control, object font)
        {
            ((Control)control).Font = (Font)font;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTextBoxBorderStyle(object textBox, BorderStyle borderStyle)
        {
            ((TextBoxBase)textBox).BorderStyle = borderStyle;
        }

        /// <summary>
        /// This cast needs the ETRIMP_TextBox subtype. A plain TextBox fails here, unlike the
        /// helpers that cast to TextBoxBase.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTextBoxDisableColor(object textBox, Color value)
        {
            ((ETRIMP_TextBox)textBox).DisableColor = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTextBoxEmptyTextTip(object textBox, object tip)
        {
            ((ETRIMP_TextBox)textBox).EmptyTextTip = (string)tip;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTextBoxEmptyTextTipColor(object textBox, Color value)
        {
            ((ETRIMP_TextBox)textBox).EmptyTextTipColor = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlEnabled(object control, bool enabled)
        {
            ((Control)control).Enabled = enabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTextBoxHighLightColor(object textBox, Color value)
        {
            ((ETRIMP_TextBox)textBox).HighLightColor = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTextBoxInputColor(object textBox, Color value)
        {
            ((ETRIMP_TextBox)textBox).InputColor = value;
        }

        /// <summary>
        /// A negative length throws ArgumentOutOfRangeException. A length of 0 lifts the limit to
        /// the text box's maximum.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTextBoxMaxLength(object textBox, int maxLength)
        {
            ((TextBoxBase)textBox).MaxLength = maxLength;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTextBoxNormalColor(object textBox, Color value)
        {
            ((ETRIMP_TextBox)textBox).NormalColor = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTextBoxReadOnly(object textBox, bool readOnly)
        {
            ((TextBoxBase)textBox).ReadOnly = readOnly;
        }

        /// <summary>
        /// The three-argument FromArgb sets alpha to 255. For example, (255, 128, 0) gives opaque
        /// ARGB FFFF8000. Any component outside 0 to 255 throws ArgumentException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color MakeColorFromArgb(int red, int green, int blue)
        {
            return Color.FromArgb(red, green, blue);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTextBoxMultiline(object textBox, bool multiline)
        {
            ((TextBoxBase)textBox).Multiline = multiline;
        }

        /// <summary>
        /// SystemColors.ControlDark follows the current Windows color scheme, while
        /// GetDarkGrayColor always returns the fixed value 169, 169, 169.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color GetControlDarkColor()
        {
            return SystemColors.ControlDark;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Color GetDarkGrayColor()
        {
            return Color.DarkGray;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlRightToLeft(object control, RightToLeft rightToLeft)
        {
            ((Control)control).RightToLeft = rightToLeft;
        }

        /// <summary>
        /// This casts to TextBox rather than TextBoxBase, so a RichTextBox is rejected with
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTextBoxTextAlign(object textBox, HorizontalAlignment alignment)
        {
            ((TextBox)textBox).TextAlign = alignment;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetContainerAutoScaleDimensions(object container, SizeF dimensions)
        {
            ((ContainerControl)container).AutoScaleDimensions = dimensions;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetContainerAutoScaleMode(object container, AutoScaleMode mode)
        {
            ((ContainerControl)container).AutoScaleMode = mode;
        }

        /// <summary>
        /// Returns the live Control.ControlCollection typed as object, so callers must cast it back
        /// before adding or reading children.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetChildControls(object control)
        {
            return ((Control)control).Controls;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlName(object control, object name)
        {
            ((Control)control).Name = (string)name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetControlSize(object control, Size size)
        {
            ((Control)control).Size = size;
        }

        /// <summary>
        /// Passing true runs any pending layout now. Passing false only lifts the suspension and
        /// leaves layout for the next layout event.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResumeControlLayout(object control, bool performLayout)
        {
            ((Control)control).ResumeLayout(performLayout);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void PerformControlLayout(object control)
        {
            ((Control)control).PerformLayout();
        }

        /// <summary>
        /// Ends the initialization started by BeginInit on the same component. Components such as
        /// DataGridView defer some work until this call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void EndComponentInit(object component)
        {
            ((ISupportInitialize)component).EndInit();
        }

        /// <summary>
        /// Same body as ResumeControlLayout: one ResumeLayout call with the given flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResumeControlLayoutDeferred(object control, bool performLayout)
        {
            ((Control)control).ResumeLayout(performLayout);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void PerformControlLayoutDeferred(object control)
        {
            ((Control)control).PerformLayout();
        }

        #endregion
    }
}
