namespace IxteTia
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Ribbon;

	/// <summary>
	/// CsRibbonMenuButton
	/// </summary>
	class CsRibbonMenuButton : RibbonMenuButton
	{
		/// <summary>
		/// BlockWithGUI
		/// </summary>
		public bool BlockWithGUI { get; set; }

		/// <summary>
		/// CsRibbonMenuButton
		/// </summary>
		public CsRibbonMenuButton()
		{
			// Blocking is on by default; a button must set BlockWithGUI to false to stay usable
			// while the interface is busy.
			this.BlockWithGUI = true;
		}
	}

	/// <summary>
	/// CsRibbonSplitButton
	/// </summary>
	class CsRibbonSplitButton : RibbonSplitButton
	{
		/// <summary>
		/// BlockWithGUI
		/// </summary>
		public bool BlockWithGUI { get; set; }

		/// <summary>
		/// CsRibbonSplitButton
		/// </summary>
		public CsRibbonSplitButton()
		{
			this.BlockWithGUI = true;
		}
	}

	/// <summary>
	/// RibbonTab
	/// </summary>
	public class CsRibbonTab : RibbonTab
	{
		/// <summary>
		/// IsContextualTab
		/// </summary>
		public bool IsContextualTab { get; internal set; }

		/// <summary>
		/// BlockWithGUI
		/// </summary>
		public bool BlockWithGUI { get; set; }

		/// <summary>
		/// RibbonTab
		/// </summary>
		public CsRibbonTab()
		{
			// The tab's own flag is not read here; only each section's flag decides what is
			// collected.
			this.BlockWithGUI = true;
		}

		/// <summary>
		/// GetBlockingRibbonElements
		/// </summary>
		internal void GetBlockingRibbonElements(List<FrameworkElement> elements)
		{
			// Only items that are CsRibbonSection are considered; other items are never added. A
			// section marked BlockWithGUI is added whole and its children are skipped, so an
			// element appears once; otherwise the section adds its own blocking items to the same
			// list.
			foreach (var section in Items.OfType<CsRibbonSection>())
			{
				if (section.BlockWithGUI)
				{
					elements.Add(section);
					continue;
				}
				section.GetBlockingRibbonElements(elements);
			}
		}
	}

}
