/*
 * Holds one level's name, label, display pairs and selected index, all set in the constructor and
 * read-only afterwards, with the level index kept in a private field.
 */
using System;

namespace Rennetor.LiveLink.Excel.Ribbon
{
	public class LevelDisplay
	{

		private readonly int _LevelIndex;

		public LevelDisplay(int levelIndex, string levelName, string label, Tuple<string, string>[] displayItems, int selectedIndex)
		{
			_LevelIndex = levelIndex;
			LevelName = levelName;
			DisplayItems = displayItems;
			SelectedIndex = selectedIndex;
			Label = label;
		}

		public string Label { get; private set; }

		public int SelectedIndex { get; private set; }

		public Tuple<string, string>[] DisplayItems { get; private set; }


		public string LevelName
		{
			get;
			private set;
		}
	}
}
