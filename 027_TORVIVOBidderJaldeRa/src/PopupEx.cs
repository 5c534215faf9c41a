/*
 * A WPF popup that stays with the window hosting its placement target: on each open it subscribes
 * to that window's move, resize, activation and state events. Moves and resizes make it recompute
 * its position, and activation or state changes show or hide it. The window field records which
 * window currently has these handlers, so the next open can detach them before attaching to the
 * window found then.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace TORVIVO.Bidder.JaldeRa
{
	public class PopupEx : Popup
	{
		/// <summary>
		/// Defaults to true; when false, OnOpened subscribes to no window events.
		/// </summary>
		public static readonly DependencyProperty IsPositionUpdateProperty = DependencyProperty.Register("IsPositionUpdate", typeof(bool), typeof(PopupEx), new PropertyMetadata(true));

		/// <summary>
		/// The window whose events are currently hooked; it is replaced on each qualifying open.
		/// </summary>
		private Window window;

		public bool IsPositionUpdate
		{
			get
			{
				return (bool)GetValue(IsPositionUpdateProperty);
			}
			set
			{
				SetValue(IsPositionUpdateProperty, value);
			}
		}

		protected override void OnOpened(EventArgs e)
		{
			base.OnOpened(e);
			FrameworkElement frameworkElement = base.PlacementTarget as FrameworkElement;
			if (IsPositionUpdate && frameworkElement != null)
			{
				// Detaching from the previously hooked window first keeps repeated opens from
				// stacking duplicate handlers.
				if (window != null)
				{
					window.LocationChanged -= UpdatePosition;
					window.SizeChanged -= Window_SizeChanged;
					window.Activated -= Window_Activated;
					window.Deactivated -= Window_Deactivated;
					window.StateChanged -= ParentWindow_StateChanged;
				}
				// GetWindow returns null when the target is not hosted in a window, in which case
				// no events are hooked.
				window = Window.GetWindow(frameworkElement);
				if (window != null)
				{
					window.LocationChanged += UpdatePosition;
					window.SizeChanged += Window_SizeChanged;
					window.Activated += Window_Activated;
					window.Deactivated += Window_Deactivated;
					window.StateChanged += ParentWindow_StateChanged;
				}
			}
		}

		private void ParentWindow_StateChanged(object sender, EventArgs e)
		{
			if (window.WindowState == WindowState.Minimized)
			{
				base.IsOpen = false;
			}
			// Restoring to Normal or Maximized reopens the popup even if it was closed before the
			// window was minimized.
			if (window.WindowState == WindowState.Maximized || window.WindowState == WindowState.Normal)
			{
				base.IsOpen = true;
			}
		}

		private void Window_Deactivated(object sender, EventArgs e)
		{
			base.IsOpen = false;
		}

		private void Window_Activated(object sender, EventArgs e)
		{
			base.IsOpen = true;
		}

		private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			UpdatePosition();
		}

		private void UpdatePosition(object sender, EventArgs e)
		{
			UpdatePosition();
		}

		/// <summary>
		/// Changing HorizontalOffset away and back (for example 5 to 6 to 5) makes the popup
		/// recompute its placement against the target's new screen location.
		/// </summary>
		public void UpdatePosition()
		{
			double horizontalOffset = base.HorizontalOffset;
			base.HorizontalOffset = horizontalOffset + 1.0;
			base.HorizontalOffset = horizontalOffset;
		}
	}
}
