/*
 * Lays out the children in one horizontal row. Each item takes ItemWidth and ItemHeight when they
 * are set, or its own desired size otherwise. MeasureOverride adds up the widths and takes the
 * tallest height. When the total is wider than the constraint, it sets autoMode and measures every
 * child again at an equal share of the width. ArrangeOverride reads that flag, so it relies on the
 * measure pass that came before it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ElraDor.ResourceDic.Panel {
	public class AutoPanel : System.Windows.Controls.Panel {
		public static readonly DependencyProperty ItemWidthProperty;
		public static readonly DependencyProperty ItemHeightProperty;

		public double? ItemWidth {
			get {
				return (double?) GetValue (ItemWidthProperty);
			}
			set {
				SetValue (ItemWidthProperty, value);
			}
		}

		public double? ItemHeight {
			get {
				return (double?) GetValue (ItemHeightProperty);
			}
			set {
				SetValue (ItemHeightProperty, value);
			}
		}

		/// <summary>
		/// Set by MeasureOverride and read by ArrangeOverride. True means the row overflowed, so
		/// the columns get equal widths.
		/// </summary>
		bool autoMode = false;

		protected override Size MeasureOverride (Size constraint) {
			double width;
			double height;

			autoMode = false;
			width = 0;
			height = 0;
			if (ItemHeight != null) {
				height = (double) ItemHeight;
			}

			if (ItemWidth != null) {
				// With a fixed ItemWidth the total is ItemWidth times the child count, for example
				// 50 × 4 = 200, whatever the children want.
				width = (double) ItemWidth * InternalChildren.Count;
				foreach (var item in InternalChildren) {
					UIElement i;

					i = (UIElement) item;
					i.Measure (new Size ((double) ItemWidth, (ItemHeight != null) ? (double) ItemHeight : constraint.Height));
					if (ItemHeight == null) {
						height = Math.Max (i.DesiredSize.Height, height);
					}
				}
			} else {
				Size itemSize;
				int _i;

				// Inside this branch ItemWidth is always null, so each child is offered the full
				// constraint width.
				itemSize = new Size ((ItemWidth != null) ? (double) ItemWidth : constraint.Width, (ItemHeight != null) ? (double) ItemHeight : constraint.Height);
				for (_i = 0; _i < InternalChildren.Count; _i++) {
					Size asize;
					UIElement i;

					i = InternalChildren[_i];
					i.Measure (itemSize);
					asize = i.DesiredSize;
					if (ItemWidth == null) {
						width += asize.Width;
					}
					if (ItemHeight == null) {
						height = Math.Max (asize.Height, height);
					}
				}
			}

			if (width > constraint.Width) {
				autoMode = true;
				foreach (var item in InternalChildren) {
					UIElement uit;

					uit = (UIElement) item;
					// The division happens before the subtraction: a width of 300 with 3 children
					// gives 300 / 3 − 1 = 99 for each child.
					uit.Measure (new Size (constraint.Width / InternalChildren.Count - 1, Math.Min (constraint.Height, height)));
				}
			}
			// The reported size is clamped so it never exceeds the constraint in either direction.
			return new Size (Math.Min (constraint.Width, width), Math.Min (constraint.Height, height));
		}

		protected override Size ArrangeOverride (Size arrangeSize) {
			Rect rect;
			double colwidth;

			rect = new Rect ();
			if (ItemWidth != null) {
				colwidth = (double) ItemWidth;
			} else {
				colwidth = arrangeSize.Width / InternalChildren.Count;
			}
			// Caps the column at an even share: ItemWidth 120, width 300 and 3 children give 100.
			colwidth = Math.Min (colwidth, arrangeSize.Width / InternalChildren.Count);

			if (autoMode) {
				foreach (var item in InternalChildren) {
					UIElement i;

					i = (UIElement) item;
					if (i.Visibility == Visibility.Collapsed) {
						continue;
					}
					rect.Width = colwidth;
					rect.Height = (ItemHeight != null) ? (double) ItemHeight : i.DesiredSize.Height;
					i.Arrange (rect);
					i.UpdateLayout ();
					rect.X += colwidth;
				}
			} else {
				foreach (var item in InternalChildren) {
					UIElement i;

					i = (UIElement) item;
					if (i.Visibility == Visibility.Collapsed) {
						continue;
					}
					rect.Width = (ItemWidth != null) ? (double) ItemWidth : i.DesiredSize.Width;
					rect.Height = (ItemHeight != null) ? (double) ItemHeight : i.DesiredSize.Height;
					i.Arrange (rect);
					// Advances by each item's own width, so the items sit flush from left to
					// right.
					rect.X += rect.Width;
				}
			}
			return arrangeSize;
		}

		public override void OnApplyTemplate () {
			base.OnApplyTemplate ();
		}

		public AutoPanel () {
		}

		static AutoPanel () {
			// Both default to null, which means the size comes from each child.
			ItemWidthProperty = DependencyProperty.Register ("ItemWidth", typeof (double?), typeof (AutoPanel), new UIPropertyMetadata (null));
			ItemHeightProperty = DependencyProperty.Register ("ItemHeight", typeof (double?), typeof (AutoPanel), new UIPropertyMetadata (null));
		}
	}
}
