/*
 * Hosts a single TouchScroller inside a Grid and moves every other element added to the Grid into
 * that scroller's Children, so the scroller lays out the content. The ChildSize value is passed on
 * to the scroller from two places: the property setter and the change callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LorvoVan.Common;

namespace BelreRio
{
	public class TouchScrollerContainer : Grid
	{
		#region Dependency properties
		public static readonly DependencyProperty ChildSizeProperty = DependencyProperty.Register
			("ChildSize", typeof(Size), typeof(TouchScrollerContainer),
			 new FrameworkPropertyMetadata(new Size(200, 200), OnChildSizeChanged));
		#endregion

		private static void OnChildSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var container = (TouchScrollerContainer)d;
			// This null check covers a callback that fires before the constructor creates
			// Scroller, for example when the style applied in the constructor sets ChildSize.
			if (container.Scroller != null) container.Scroller.ChildSize = (Size)e.NewValue;
		}

		static TouchScrollerContainer()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(TouchScrollerContainer),
                                                     new FrameworkPropertyMetadata(typeof(TouchScrollerContainer)));
		}

		public TouchScrollerContainer()
		{
			// The style is applied before Scroller exists, so the copy of ChildSize below passes
			// any styled value on to the scroller.
			Style = FindResource("BelreRioTouchScrollerKey") as Style;

			Scroller = new TouchScroller();
			Scroller.ChildSize = ChildSize;
			Children.Add(Scroller);
		}

		#region Properties

		/// <summary>Size of each child, 200 x 200 by default.</summary>
		public Size ChildSize
		{
			get { return (Size)GetValue(ChildSizeProperty); }
			set
			{
				SetValue(ChildSizeProperty, value);
				Scroller.ChildSize = value;
			}
		}

		public void Refresh()
		{
			Scroller.Refresh();
		}

		protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
		{
			try
			{
				// Only the scroller stays a direct child of the Grid. Any other element is
				// detached here and re-added to the scroller.
				if (visualAdded is TouchScroller) base.OnVisualChildrenChanged(visualAdded, visualRemoved);
				else
				{
					if (visualAdded != null)
					{
						Children.Remove((UIElement) visualAdded);
						Scroller.Children.Add((UIElement) visualAdded);
					}
					if (visualRemoved != null)
						Scroller.Children.Remove((UIElement) visualRemoved);
				}
			} catch (Exception ex)
			{
				// Failures are logged and swallowed, so a bad child does not interrupt the visual
				// tree update.
				ExceptionLogger.AppendToLog(ex);
			}
		}

		public TouchScroller Scroller;

		#endregion
	}
}
