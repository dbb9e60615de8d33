using System;
using System.Windows;
using System.Windows.Controls;
using IxteTia.Controls;
using Rennetor.NData;
using RallaVik;
using Rennetor.Command;
using IxteTia.Bridge;
using Rennetor.ResultData;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Navigation;
using IxteTia;
using System.Threading;
using System.Windows.Input;


namespace IxteTia.XFiles
{
    /// <summary>
    /// util methods for XDialogUtil
    /// </summary>
    public class XDialogUtil
    {

        /// <summary>
        /// Checks whether or not the Dialog has a control with the tag "widgetTag".
        /// </summary>
        /// <param name="xDlg"> current XDialog instance</param>
        /// <param name="widgetTag"> tag associated with the control</param>
        /// <returns>boolean value indicating the presence of the control</returns>
        public static bool hasControl(XDialog xDlg, string widgetTag)
        {
            return xDlg.HasControl(widgetTag);
        }

        /// <summary>
        /// Checks if the widget is enabled in the dialog.
        /// </summary>
        /// <param name="xDlg"> current XDialog instance</param>
        /// <param name="widgetTag">tag associated with the control</param>
        /// <returns>boolean value indicating if the control is enabled</returns>
        public static bool isEnabled(XDialog xDlg, string widgetTag)
        {
            // Each reader copies its value into a local inside Player.Execute and returns it
            // afterwards. The reader relies on Execute having run the callback by then; otherwise
            // the default set here is returned.
            bool output = false;

            xDlg.X.Player.Execute(() =>
            {
                FrameworkElement widget = xDlg.GetFrameworkElement(widgetTag);
                output = widget.IsEnabled;
            });

            return output;
        }

        /// <summary>
        /// Checks if the widget is selected in the dialog.
        /// </summary>
        /// <param name="xDlg"> current XDialog Instance</param>
        /// <param name="widgetTag">tag associated with the control</param>
        /// <returns>boolean value indicating if the control is selected</returns>
        public static bool isSelected(XDialog xDlg, string widgetTag)
        {
            bool output = false;

            xDlg.X.Player.Execute(() =>
            {
                Control widget = xDlg.GetControl(widgetTag);

                // ToggleButton is checked after its subclasses CheckBox and RadioButton, so the
                // branches stay distinct. The (Boolean) cast throws if IsChecked is null, as in a
                // three-state box.
                if (widget is CheckBox)
                {
                    output = (Boolean)((CheckBox)widget).IsChecked;
                }
                else if (widget is RadioButton)
                {
                    output = (Boolean)((RadioButton)widget).IsChecked;
                }
                else if (widget is ToggleButton)
                {
                    output = (Boolean)((ToggleButton)widget).IsChecked;
                }
                else if (widget is IxteTia.Controls.CheckBorderPanel)
                {
                    output = (Boolean)((IxteTia.Controls.CheckBorderPanel)widget).IsCheckBoxChecked;
                }
                else
                {
                    // Thrown inside the Execute callback for any control that has no checked
                    // state.
                    throw new Exception("No check box, radio button, toggle button," +
                        " or check border panel with the tag '" + widgetTag + "' in dialog '" + xDlg.GetTag() + "'.");
                }
            });

            return output;
		}

        /// <summary>
        /// Checks if the widget is editable in the dialog.
        /// </summary>
        /// <param name="xDlg">The current dialog instance</param>
        /// <param name="widgetTag">tag associated with the control</param>
        /// <returns>boolean value indicating if the control is editable</returns>
        public static bool isEditable(XDialog xDlg, string widgetTag)
        {
            bool output = false;

            xDlg.X.Player.Execute(() =>
            {
                Control widget = xDlg.GetControl(widgetTag);

                // Controls other than the four listed here are reported as not editable rather
                // than raising an error.
                if (widget is TextBox)
                {
                    TextBox txtBox = widget as TextBox;

                    output = !txtBox.IsReadOnly;
                }
                else if (widget is NonGrowingTextBox)
                {
                    NonGrowingTextBox txtBox = widget as NonGrowingTextBox;

                    output = !txtBox.TextField.IsReadOnly;
                }
                else if (widget is TextArea)
                {
                    IxteTia.Controls.TextArea txtArea = widget as IxteTia.Controls.TextArea;

                    output = !txtArea.IsReadOnly;
                }
                else if (widget is ComboBox)
                {
                    ComboBox combo = widget as ComboBox;

                    output = combo.IsEditable;
                }
                else
                {
                    output = false;
                }
            });

            return output;
		}

        /// <summary>
        /// Checks if the toolbar button in the menu is selected
        /// </summary>
        /// <param name="xDlg"> current XDialog instance</param>
        /// <param name="context"> associated context</param>
        /// <param name="toolbarTag"> tag associated with the toolbar</param>
        /// <param name="menutag"> tag associated with the toolbar menu</param> 
        /// <param name="actionTag">  tag associated with button in the toolbar menu</param>
        /// <returns>boolean value indicating if the control is selected</returns>
        public static bool isSelected(XDialog xDlg, string context, string toolbarTag, string menutag, string actionTag)
        {
            bool output = false;

            xDlg.X.Player.Execute(() =>
            {
                ToolBarButton button = xDlg.GetToolbarButton(context, toolbarTag, menutag, actionTag);

                output = (Boolean)button.IsChecked;
            });

            return output;
		}


        /// <summary>
        /// Checks if the toolbar button in the menu is enabled
        /// </summary>
        /// <param name="xDlg"> current XDialog instance</param>
        /// <param name="context"> associated context</param>
        /// <param name="toolbarTag"> tag associated with the toolbar</param>
        /// <param name="menutag"> tag associated with the toolbar menu</param> 
        /// <param name="actionTag">  tag associated with button in the toolbar menu</param>
        /// <returns>boolean value indicating if the control is enabled</returns>
        public static bool isEnabled(XDialog xDlg, string context, string toolbarTag, string menutag, string actionTag)
        {
            bool output = false;

            xDlg.X.Player.Execute(() =>
            {
                ToolBarButton button = xDlg.GetToolbarButton(context, toolbarTag, menutag, actionTag);

                output = button.IsEnabled;
            });

            return output;
		}

        /// <summary>
        /// Checks if the toolbar button in the menu is visible
        /// </summary>
        /// <param name="xDlg"> current XDialog instance</param>
        /// <param name="context"> associated context</param>
        /// <param name="toolbarTag"> tag associated with the toolbar</param>
        /// <param name="menutag"> tag associated with the toolbar menu</param> 
        /// <param name="actionTag">  tag associated with button in the toolbar menu</param>
        /// <returns>boolean value indicating if the button is visible</returns>
        public static bool isVisible(XDialog xDlg, string context, string toolbarTag, string menutag, string actionTag)
        {
            bool output = false;

            xDlg.X.Player.Execute(() =>
            {
                ToolBarButton button = xDlg.GetToolbarButton(context, toolbarTag, menutag, actionTag);

                output = button.Visibility == System.Windows.Visibility.Visible;
            });

            return output;
		}


        /// <summary>
        /// Checks whether the selected reference tag is pressent (triggered/is being visible) or not.
        /// </summary>
        /// <param name="xdlg">current XDialog Instance</param>
        /// <param name="widgetTag">reference tag for which the presence is to be checked</param>
        /// <returns>boolean value indicating the presence of the reference tag in the current dialog</returns>
        public static bool isVisible(XDialog xdlg, string widgetTag)
		{
            // A null dialog gives false. Visibility here means only that the dialog has a control
            // with this tag.
            if (xdlg == null)
            {
                return false;
            }

            return xdlg.HasControl(widgetTag);
		}

        /// <summary>
        /// Checks the size of the font associated with the widget in the dialog
        /// </summary>
        /// <param name="xDlg">current XDialog instance</param>
        /// <param name="widgetTag">tag of the widget for which the font size has to be checked</param>
        public static int getFontSize(XDialog xDlg, string widgetTag)
        {
            int output = 0;

            xDlg.X.Player.Execute(() =>
            {
                FrameworkElement widget = xDlg.GetFrameworkElement(widgetTag);

                // Font size is truncated to int; for example, 12.5 gives 12. Elements that are
                // neither a Control nor a TextBlock give 0.
                if (widget is Control)
                {
                    output = (int)((Control)widget).FontSize;
                }
                else if (widget is TextBlock)
                {
                    output = (int)((TextBlock)widget).FontSize;
                }
            });

            return output;
        }

        /// <summary>
        /// Returns the name of the button with the corresponding tag
        /// </summary>
        /// <param name="xDlg"> the current dialog box instance</param>
        /// <param name="buttonTag"> the tag of the corresponding button</param>
        public static string getButtonText(XDialog xDlg, string buttonTag)
        {
            string output = "";

            xDlg.X.Player.Execute(() =>
            {
                ButtonBase button = (ButtonBase) xDlg.GetControl(buttonTag);

                // The cast assumes the button's content is a string. Other content makes it throw.
                output = (string)button.Content;
            });

            return output;
        }

        /// <summary>
        /// All dialogs need to log a "getTooltip" event that will return the "tooltip" associated with
        /// with any visible widget tag.  For example:
        /// [tag: getTooltip][tooltip: $.Parameters.Quantity.A0.Description][tooltip_type: string]
        /// [widget_tag: quantity_ampl]
        /// Note: If no tooltip is associated with a visible tag, the tooltip field should be set to an empty string [tooltip: ]
        /// </summary>
        public static string getWidgetTooltip(XDialog xDlg, string widgetTag)
        {
            string output = "";

            xDlg.X.Player.Execute(() =>
            {
                FrameworkElement widget = xDlg.GetFrameworkElement(widgetTag);

                Object temp = widget.ToolTip;
                // Only a ToolTip object with string content gives text. A plain string tooltip, or
                // no tooltip, gives "".
                if (temp is ToolTip)
                {
                    temp = ((ToolTip)temp).Content;

                    if (temp is String)
                    {//strings are immutable, no need to copy
                        output = (string)temp;
                    }
                }
            });

            return output;
        }

        /// <summary>
        /// Returns the tags of the items in the ComboBox.
        /// </summary>
        /// <param name="xDlg">current XDialog instance</param>
        /// <param name="widgetTag">tag associated with the ComboBox</param>
        public static String[] getComboItems(XDialog xDlg, string widgetTag)
        {
            List<string> items = new List<string>();

            xDlg.X.Player.Execute(() =>
            {
                ComboBox comboBox = (ComboBox)xDlg.GetControl(widgetTag);

                // Assumes ItemsSource is an ObservableCollection of ItemModel. Any other source
                // becomes null and the foreach throws.
                ObservableCollection<ItemModel> listModel = comboBox.ItemsSource as ObservableCollection<ItemModel>;
                foreach (ItemModel item in listModel)
                {
                    items.Add(item.Tag);
                }
            });

            return items.ToArray();
        }

        /// <summary>
        /// Method returns a String[], with the descriptions of the items in a combo box
        /// </summary>
        /// <param name="xDlg">current XDialog instance</param>
        /// <param name="widgetTag">tag associated with combo box from which descriptions have to be collected</param>
        /// <returns>a String[] with the description of each item in the combo box</returns>
        public static String[] getComboItemsText(XDialog xDlg, string widgetTag)
        {
            List<string> items = new List<string>();

            xDlg.X.Player.Execute(() =>
            {
                ComboBox comboBox = (ComboBox)xDlg.GetControl(widgetTag);

                ObservableCollection<ItemModel> listModel = comboBox.ItemsSource as ObservableCollection<ItemModel>;
                foreach (ItemModel item in listModel)
                {
                    items.Add(item.Description);
                }
            });

            return items.ToArray();
        }

        /// <summary>
        /// Returns the index of the currently selected item in the ComboBox
        /// </summary>
        /// <param name="xDlg">current XDialog instance</param>
        /// <param name="widgetTag">tag associated with the ComboBox</param>
        /// <returns> int opn the currently selected index</returns>
        public static int getComboSelectedIndex(XDialog xDlg, string widgetTag)
        {
            int output = -1;

            xDlg.X.Player.Execute(() =>
            {
                ComboBox comboBox = (ComboBox)xDlg.GetControl(widgetTag);
                output = comboBox.SelectedIndex;
            });

            return output;
        }

        /// <summary>
        /// Returns the tag associated with the currently selected item in the ComboBox
        /// </summary>
        /// <param name="xDlg">current XDialog instance</param>
        /// <param name="widgetTag">tag associated with the ComboBox</param>
        /// <returns>the tag associated with the currently selected item in the ComboBox</returns>
        public static string getComboSelectedItem(XDialog xDlg, string widgetTag)
        {
            string output = "";

            xDlg.X.Player.Execute(() =>
            {
                ComboBox comboBox = (ComboBox)xDlg.GetControl(widgetTag);

                // With nothing selected, SelectedItem is null and reading Tag throws.
                output = ((ItemModel)comboBox.SelectedItem).Tag;
            });

            return output;
        }

        /// <summary>
        /// Returns the description of the currently selected item in the ComboBox
        /// </summary>
        /// <param name="xDlg">current XDialog instance</param>
        /// <param name="widgetTag">tag associated with the ComboBox</param>
        /// <returns>the description of the currently selected item in the ComboBox</returns>
        public static string getComboSelectedText(XDialog xDlg, string widgetTag)
        {
            string output = "";

            xDlg.X.Player.Execute(() =>
            {
                ComboBox comboBox = (ComboBox)xDlg.GetControl(widgetTag);

                output = ((ItemModel)comboBox.SelectedItem).Description;
            });

            return output;
        }

        public static String[] getListItems(XDialog xDlg, string widgetTag)
        {
            List<string> items = new List<string>();

            xDlg.X.Player.Execute(() =>
            {
                ListBox listBox = (ListBox)xDlg.GetControl(widgetTag);

                ObservableCollection<ItemModel> listModel = listBox.ItemsSource as ObservableCollection<ItemModel>;
                foreach (ItemModel item in listModel)
                {
                    items.Add(item.Tag);
                }
            });

            return items.ToArray();
        }

        public static String[] getListDescriptions(XDialog xDlg, string widgetTag)
        {
            List<string> items = new List<string>();

            xDlg.X.Player.Execute(() =>
            {
                ListBox listBox = (ListBox)xDlg.GetControl(widgetTag);

                ObservableCollection<ItemModel> listModel = listBox.ItemsSource as ObservableCollection<ItemModel>;
                foreach (ItemModel item in listModel)
                {
                    items.Add(item.Description);
                }
            });

            return items.ToArray();
        }

		/// <summary>
		/// Single selection mode returns SelectedIndex as is, so nothing selected gives {-1}. Other
		/// modes return the ascending indices whose item is in SelectedItems.
		/// </summary>
		public static int[] getSelectedListIndices(XDialog xDlg, string widgetTag)
		{
			List<int> selectedIndices = new List<int>();

			xDlg.X.Player.Execute(() =>
			{
				ListBox listBox = (ListBox)xDlg.GetControl(widgetTag);
				System.Collections.IList selectedItems = listBox.SelectedItems;

				int selectedIndex = listBox.SelectedIndex;
				int selectedCount = selectedItems.Count;

				ObservableCollection<ItemModel> listModel = listBox.ItemsSource as ObservableCollection<ItemModel>;
				int listModelCount = listModel.Count;

				if (listBox.SelectionMode.Equals(SelectionMode.Single))
				{
					selectedIndices.Add(selectedIndex);
				}
				else
				{
					// Iterates to the model count but reads from listBox.Items. This assumes the
					// items view shows the model in the same order.
					for (int i = 0; i < listModelCount; i++)
					{
						if (selectedItems.Contains(listBox.Items.GetItemAt(i)))
						{
							selectedIndices.Add(i);
						}
					}
				}
			});

			return selectedIndices.ToArray();
		}

        public static String[] getListSelectedDescriptions(XDialog xDlg, string widgetTag)
        {
            List<string> items = new List<string>();

            xDlg.X.Player.Execute(() =>
            {
                ListBox listBox = (ListBox)xDlg.GetControl(widgetTag);

                foreach (ItemModel item in listBox.SelectedItems)
                {
                    items.Add(item.Description);
                }
            });

            return items.ToArray();
        }

        public static String[] getTreeNodes(XDialog xDlg, string treeTag)
        {
            List<string> nodeList = new List<string>();

            xDlg.X.Player.Execute(() =>
            {
                ObservableCollection<TreeViewItemModel> nodes = xDlg.GetMultiTreeViewModel(treeTag).Children;

                foreach (TreeViewItemModel node in nodes)
                {
                    nodeList.Add(node.Tag);
                }

            });

            return nodeList.ToArray();
        }

        public static String[] getLeafTreeNodes(XDialog xDlg, string treeTag, string nodeTag)
        {
            List<string> tags = new List<string>();
            getLeafTreeNodes(xDlg, treeTag, nodeTag, tags, false);
            return tags.ToArray();
        }


        /// <summary>
        /// Depth-first walk that gathers the tags of nodes with no children. The starting node is
        /// left out even when it is itself a leaf, so a leaf start gives an empty result. Every
        /// visited node is expanded by getTreeNodeChildren.
        /// </summary>
        private static void getLeafTreeNodes(XDialog xDlg, string treeTag, string nodeTag, List<string> leafTags, bool includeSelf)
        {
            List<TreeViewItemModel> children = getTreeNodeChildren(xDlg, treeTag, nodeTag);

            if (children.Count == 0)
            {
                if (includeSelf)
                {
                    leafTags.Add(nodeTag);
                }
                return;
            }

            foreach (TreeViewItemModel child in children)
            {
                // Passes true for children, so every descendant leaf is added in tree order.
                getLeafTreeNodes(xDlg, treeTag, child.Tag, leafTags, true);
            }
        }

        /// <summary>
        /// Private overload that reads the root children without expanding or waiting. It gives an
        /// empty array when the model has no Children collection.
        /// </summary>
        private static String[] getChildNodes(XDialog xDlg, string treeTag)
        {
            List<String> result = new List<String>();
            ObservableCollection<TreeViewItemModel> children = null;

            xDlg.X.Player.Execute(() =>
            {
                children = xDlg.GetMultiTreeViewModel(treeTag).Children;
            });

            if (children != null)
            {
                foreach (TreeViewItemModel child in children)
                {
                    result.Add(child.Tag);
                }
            }
            return result.ToArray();
        }

        public static String[] getChildNodes(XDialog xDlg, string treeTag, string nodeTag)
        {
            List<String> result = new List<String>();

            List<TreeViewItemModel> children = getTreeNodeChildren(xDlg, treeTag, nodeTag);
            foreach (TreeViewItemModel child in children)
            {
                result.Add(child.Tag);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Returns the first root child's tag up to and including its last separator. For example,
        /// "a/b/c" with "/" gives "a/b/". It returns "" when there are no children, no separator,
        /// or the separator is only at index 0.
        /// </summary>
        public static string getCommonPathBase(XDialog xDlg, string treeTag, string separator)
        {
            string[] children = getChildNodes(xDlg, treeTag);

            if (children.Length > 0)
            {
                string firstChild = children[0];

                int lastSep = firstChild.LastIndexOf(separator);

                // Checking > 0 rather than >= 0 means a leading separator alone does not count as
                // a base.
                if (lastSep > 0)
                {
                    return firstChild.Substring(0, lastSep + separator.Length);
                }
            }

            return "";
        }

        /// <summary>
        /// Gets the children of a tree node in a TreeViewItemModel. Calling this while running the command recorded will ensure that you will get
        /// the children in the same order for each run.
        /// </summary>
        /// <param name="xDlg">Dialog</param>
        /// <param name="treeTag">the tag of the tree in question</param>
        /// <returns>The children of a tree node in a TreeViewItemModel in the same order for each run</returns>
        private static List<TreeViewItemModel> getTreeNodeChildren(XDialog xDlg, string treeTag, string nodeTag)
        {

            // Expanding the node first makes the tree load its real children; until that finishes
            // it holds a single placeholder child.
            xDlg.X.Player.Execute(() =>
            {
                xDlg.GetMultiTreeViewModel(treeTag).GetTreeNode(nodeTag).IsExpanded = true;
            });
            
            List<TreeViewItemModel> nodeList = new List<TreeViewItemModel>();
            bool loaded = false;

            Action checkIfLoaded = null;

            // Polls until the placeholder is gone, so the children come back in the same order on
            // every run. There is no timeout: if the node never loads, this loop never ends.
            while (!loaded)
            {
                if (checkIfLoaded == null)
                {
                    // The closure is built once and reused on each pass. It writes to the captured
                    // loaded flag and nodeList, and the outer loop reads them back after each
                    // Execute.
                    checkIfLoaded = () =>
                    {
                        ObservableCollection<TreeViewItemModel> nodes = xDlg.GetMultiTreeViewModel(treeTag).GetTreeNode(nodeTag).Children;
                        // A node whose only child is tagged "DUMMY" is taken as not yet loaded. A
                        // node with no children at all counts as loaded and gives an empty list.
                        loaded = !(nodes.Count == 1 && "DUMMY".Equals(nodes[0].Tag));
                        if(loaded)
                        {
                            foreach (TreeViewItemModel node in nodes)
                            {
                                nodeList.Add(node);
                            }
                        } else
                        {
                            // Sleeps inside the Execute callback, between polls, before the next
                            // check is queued.
                            Thread.Sleep(100);
                        }
                    };
                }

                xDlg.X.Player.Execute(checkIfLoaded);
            }

            return nodeList;
        }

        public static String[] getTreeNodeDescriptions(XDialog xDlg, string treeTag, string nodeTag)
        {
            List<string> nodeList = new List<string>();

            xDlg.X.Player.Execute(() =>
            {
                ObservableCollection<TreeViewItemModel> nodes = xDlg.GetMultiTreeViewModel(treeTag).GetTreeNode(nodeTag).Children;

                foreach (TreeViewItemModel node in nodes)
                {
                    nodeList.Add(node.MainLabel);
                }
            });

            return nodeList.ToArray();
        }

        public static String[] getTreeRootNodeDescriptions(XDialog xDlg, string treeTag)
        {
            List<string> nodeList = new List<string>();

            xDlg.X.Player.Execute(() =>
            {
                ObservableCollection<TreeViewItemModel> nodes = xDlg.GetMultiTreeViewModel(treeTag).Children;

                foreach (TreeViewItemModel node in nodes)
                {
                    nodeList.Add(node.MainLabel);
                }
            });

            return nodeList.ToArray();
        }

        public static int getSliderValue(XDialog xDlg, string widgetTag)
        {
            int output = -1;


            xDlg.X.Player.Execute(() =>
            {
				System.Windows.Controls.Slider slider = (System.Windows.Controls.Slider)xDlg.GetControl(widgetTag);

                // Slider value, maximum and minimum are all truncated toward zero to int.
                output = (int)slider.Value;
            });
            return output;


        }

        public static int getSliderMaxValue(XDialog xDlg, string sliderTag)
        {
            int output = -1;

			xDlg.X.Player.Execute(() =>
			{
				System.Windows.Controls.Slider slider = (System.Windows.Controls.Slider)xDlg.GetControl(sliderTag);

                output = (int)slider.Maximum;
			});
			return output;

        }

        public static int getSliderMinValue(XDialog xDlg, string sliderTag)
        {
            int output = -1;

            xDlg.X.Player.Execute(() =>
            {
                System.Windows.Controls.Slider slider = (System.Windows.Controls.Slider)xDlg.GetControl(sliderTag);

                output = (int)slider.Minimum;
            });
            return output;

        }


        public static string getText(XDialog xDlg, string widgetTag)
        {
            string output = "";

            xDlg.X.Player.Execute(() =>
            {
                Control control = xDlg.GetControl(widgetTag);

                TextBox widget;

                // NonGrowingTextBox is tested first and unwrapped to its inner TextField. Plain
                // TextBoxes come next, then PasswordBox. Anything else gives "".
                NonGrowingTextBox textBox = control as NonGrowingTextBox;
                if (textBox != null)
                {
                    widget = textBox.TextField;
                }
                else
                {
                    widget = control as TextBox;
                }

                if (widget != null)
                {
                    output = widget.Text;
                }
                else
                {
                    PasswordBox pwField = control as PasswordBox;
                    if (pwField != null)
                    {
                        output = pwField.Password;
                    }
                }
            });

            return output;
        }

        public static string getTextAreaText(XDialog xdlg, string areaName)
        {
            string output = "";

            xdlg.X.Player.Execute(() =>
            {
                TextArea widget = (TextArea)xdlg.GetControl(areaName);
                // The text area uses another text area field to store the text typed.
                output = widget.TextAreaBox.Text;
            });

            return output;
        }

        public static string getCodeAreaText(XDialog xdlg, string areaName)
        {
            string output = "";

            xdlg.X.Player.Execute(() =>
            {
                ICodeArea widget = (ICodeArea)xdlg.GetControl(areaName);
                output = widget.TestGetContent();
            });

            return output;
        }

        public static int[] getCodeAreaSelection(XDialog xdlg, string areaName)
        {
            int[] output = null;

            xdlg.X.Player.Execute(() =>
            {
                ICodeArea widget = (ICodeArea)xdlg.GetControl(areaName);
                output = widget.TestGetSelection();
            });

            return output;
        }

		public static int[] getCodeAreaBreakpoints(XDialog xdlg, string areaName)
		{
			int[] output = null;

			xdlg.X.Player.Execute(() =>
			{
				ICodeArea widget = (ICodeArea)xdlg.GetControl(areaName);
				output = widget.TestGetBreakpoints();
			});

			return output;
		}

        public static int[][] getCodeAreaErrorMarkers(XDialog xdlg, string areaName)
		{
            int[][] output = null;

            xdlg.X.Player.Execute(() =>
            {
                ICodeArea widget = (ICodeArea)xdlg.GetControl(areaName);
                output = widget.TestGetErrors();
            });

            return output;
        }

        public static NModelData getXData(XDataCommand command, X x)
		{
			CommandAnswer answer = null;
			x.Player.Execute(() =>
			{
                answer = x.MainWindow.CommandManager.RunAndWait(command);
			});

			return answer.TestData.ModelData;
		}

        public static double getDouble(XDialog xDlg, string widgetTag)
        {
            // Double.Parse uses the current culture, and an empty or non-numeric text throws.
            return Double.Parse(getText(xDlg, widgetTag));
        }

        public static string getCheckboxValue(XDialog xDlg, string widgetTag)
        {
            string output = "";

            xDlg.X.Player.Execute(() =>
            {
                CheckBox widget = (CheckBox)xDlg.GetControl(widgetTag);

                // The bool cast throws when IsChecked is null, as in the indeterminate state.
                output = (bool)widget.IsChecked ? "on" : "off";
            });

            return output;
        }


        public static string getLabelText(XDialog xDlg, string widgetTag)
        {
            string output = "";

            xDlg.X.Player.Execute(() =>
            {
                TextBlock widget = xDlg.GetLabelTextBlock(widgetTag);
                output = widget.Text;
            });

            return output;
        }

        /// <summary>
        /// Returns the contents of the table in the form of a 2D array of strings.
        /// </summary>
        /// <param name="xDlg">current dialog instance</param>
        /// <param name="widgetTag">tag associated with the table in the dialog</param>
        public static string[][] getDisplayTableData(XDialog xDlg, string widgetTag)
        {
            return getTableData(xDlg, widgetTag);
        }

        /// <summary>
        /// Returns the headers of the table in the form of an array of strings.
        /// </summary>
        /// <param name="xDlg">current dialog instance</param>
        /// <param name="widgetTag">tag associated with the table in the dialog</param>
        public static string[] getDisplayTableHeaders(XDialog xDlg, string widgetTag)
        {
            return getTableHeaders(xDlg, widgetTag);
        }


        /// <summary>
        /// Refreshes the results table and runs the window action for tableTag before reading, so
        /// the model is current. A cell is flagged when its foreground is the solid brush with RGB
        /// 198, 146, 0.
        /// </summary>
        public static bool[][] getDisplayTableWarnings(X x, string tableTag)
        {

            XDialog xdlg = x.dialog("results_table");
            x.refreshMenuInLocalToolbar("results_table", "settingstoolbar.toolbar_tables");
            x.windowAction("results_table", tableTag);


            object outData = null;
            xdlg.X.Player.Execute(() =>
            {
                TableModel tableModel = xdlg.GetTableModel(tableTag);
                List<TableColumnInfo> columns = tableModel.ColumnInfo;
                int numCols = columns.Count;
                int numRows = tableModel.Rows.Count;



                bool[][] output = new bool[numRows][];
                // When rows or columns are zero, outData stays null and the caller gets null, not
                // an empty array.
                if (numCols * numRows > 0)
                {
                    List<TableRowModel> rows = tableModel.Rows.ToList();
                    for (int i = 0; i < numRows; i++)
                    {

                        output[i] = new bool[numCols];

                        for (int j = 0; j < numCols; j++)
                        {
                            // ElementAt on the row collection is called for every cell, so a large
                            // table costs rows times columns lookups.
                            SolidColorBrush s = tableModel.Rows.ElementAt(i).Data.ElementAt(j).Foreground as SolidColorBrush;

                            if (s != null)
                            {
                                if (s.Color.R == 198)
                                {
                                    if (s.Color.G == 146)
                                    {
                                        if (s.Color.B == 0)
                                        {//orange warning
                                            output[i][j] = true;
                                            // continue skips the false assignment below. Any other
                                            // brush, or a brush that is not solid, leaves the cell
                                            // false.
                                            continue;
                                        }
                                    }
                                }
                            }



                            output[i][j] = false;

                        }

                    }
                    outData = output;
                }
            });

            return (bool[][])outData;

        }
        /// <summary>
        /// Reads only the grid's current cell, not the full selection, and returns it as a
        /// one-element array. Column DisplayIndex is used as the model column index, so reordering
        /// columns would change which value is read.
        /// </summary>
        public static string[] getTableSelection(XDialog xDlg, string tableTag)
        {
            object outData = null;

            xDlg.X.Player.Execute(() =>
            {
                Table table = (Table)xDlg.GetControl(tableTag);

                DataGridCellInfo info = table.TableGrid.CurrentCell;
                int colIdx = info.Column.DisplayIndex;
                TableColumnInfo colType = (table.DataContext as TableModel).ColumnInfo[colIdx];

                TableRowModel rowItem = table.TableGrid.CurrentCell.Item as TableRowModel;
                TableCellModel row = rowItem.Data[colIdx];

                outData = new string[]{getTableCellData(colType, row)};

            });

            return (string[])outData;
        }

        /// <summary>
        /// Unlike the warnings variant, an empty table gives an array of numRows null rows, or an
        /// empty array, never null. Cell values come from getTableCellData, so image columns are
        /// null.
        /// </summary>
        public static string[][] getTableData(XDialog xDlg, string widgetTag)
        {
            object outData = null;

            xDlg.X.Player.Execute(() =>
            {
                TableModel tableModel = xDlg.GetTableModel(widgetTag);
                List<TableColumnInfo> columns = tableModel.ColumnInfo;
                int numCols = columns.Count;
                int numRows = tableModel.Rows.Count;

                string[][] output = new string[numRows][];
                if (numCols * numRows > 0)
                {
                    List<TableRowModel> rows = tableModel.Rows.ToList();
                    for (int i = 0; i < numRows; i++)
                    {
                        List<TableCellModel> row = rows.ElementAt(i).Data.ToList();
                        List<string> rowBuffer = new List<string>();
                        for (int j = 0; j < numCols; j++)
                        {
                            TableColumnInfo colType = columns[j];
                            TableCellModel cellValue = row.ElementAt(j);

                            string dataValue = getTableCellData(colType, cellValue);

                            rowBuffer.Add(dataValue);

                        }
                        output[i] = rowBuffer.ToArray();
                    }
                }

                outData = output;
            });

            return (string[][])outData;
        }


        /// <summary>
        /// Boolean cells map to "on" or "off". Only the exact string "True" gives "on". Image cells
        /// give null, and every other column type gives the raw Data string. Casting cellModel to
        /// TableCellDataModel assumes non-image cells use that model.
        /// </summary>
        private static string getTableCellData(TableColumnInfo colType, TableCellModel cellModel)
        {
            string cellData;
            switch (colType.ColumnType)
            {
                case TableModel.ColumnType.IMAGE:

                    cellData = null;

                    break;
                case TableModel.ColumnType.BOOLEAN:
                    if ("True".Equals(((TableCellDataModel)cellModel).Data))
                    {
                        cellData = "on";
                    }
                    else
                    {
                        cellData = "off";
                    }
                    break;
					case TableModel.ColumnType.CHOICE:
					default:
                    //treat it like a normal cell
                    cellData = ((TableCellDataModel)cellModel).Data;
                    break;
            }
            return cellData;
        }





        /// <summary>
        /// Row and col index the model's Rows and Data directly. An index out of range throws
        /// inside the UI call.
        /// </summary>
        public static bool  isTableCellEditable(XDialog xDlg, string tableTag, int row, int col)
        {
            bool ret = true;
            xDlg.X.Player.Execute(() =>
            {
                TableModel tableModel = xDlg.GetTableModel(tableTag);
                ret = tableModel.Rows[row].Data[col].IsEditable;

            });

            return ret;
        }

        /// <summary>
        /// Headers come from the grid columns, not from the table model, so the order and count are
        /// those of the displayed grid. Each Header is cast to string.
        /// </summary>
        public static string[] getTableHeaders(XDialog xDlg, string widgetTag)
        {
            List<string> headerList = new List<string>();

            xDlg.X.Player.Execute(() =>
            {
                TableModel tableModel = xDlg.GetTableModel(widgetTag);
                TableDataGrid dataGrid = ((Table)xDlg.GetControl(widgetTag)).TableGrid;
                int numCols = dataGrid.Columns.Count;

                for (int i = 0; i < numCols; i++)
                {
                    headerList.Add((string)dataGrid.Columns[i].Header);
                }
            });

            return headerList.ToArray();
        }

        /// <summary>
        /// Refresh and window action come before the dialog lookup, so the headers read are those
        /// of the table just selected.
        /// </summary>
        public static string[] getTableHeaders(X x, string tag)
        {
            x.refreshMenuInLocalToolbar("results_table", "settingstoolbar.toolbar_tables");
            x.windowAction("results_table", tag);

            XDialog xdlg = x.dialog("results_table");
            return getDisplayTableHeaders(xdlg, tag);
        }

        public static int getTableColumnSortState(XDialog xDlg, string tableTag)
        {
            int output = 0;
            xDlg.X.Player.Execute(() =>
            {
                Table table = (Table)xDlg.GetControl(tableTag);
                output = table.TableGrid.SortedColumn;
            });

            return output;
        }

        /// <summary>
        /// For the results_table dialog, the toolbar refresh and window action run inside the same
        /// Execute, before the sort state is read.
        /// </summary>
        public static int getDisplayTableColumnSortState(XDialog xDlg, string tableTag)
        {
            int output = 0;
            xDlg.X.Player.Execute(() =>
            {
                if("results_table".Equals(xDlg.GetTag()))
                {
                    xDlg.X.refreshMenuInLocalToolbar("results_table", "settingstoolbar.toolbar_tables");
                    xDlg.X.windowAction("results_table", tableTag);
                }

                Table table = (Table)xDlg.GetControl(tableTag);
                output = table.TableGrid.SortedColumn;
            });

            return output;
        }

        /// <summary>
        /// Refreshes and selects the table, reads its display strings, then has XParseUtil evaluate
        /// them into numbers.
        /// </summary>
        public static double[][] getTableRealData(X x, string tag)
        {
            x.refreshMenuInLocalToolbar("results_table", "settingstoolbar.toolbar_tables");
            x.windowAction("results_table", tag);

            XDialog xdlg = x.dialog("results_table");

            string[][] data = getDisplayTableData(xdlg, tag);
            return XParseUtil.evalMatrix(x, data, tag);
        }

        public static Complex[][] getTableComplexData(X x, string tag)
        {
            x.refreshMenuInLocalToolbar("results_table", "settingstoolbar.toolbar_tables");
            x.windowAction("results_table", tag);
            XDialog xdlg = x.dialog("results_table");

            string[][] data = getDisplayTableData(xdlg, tag);
            return XParseUtil.evalComplexMatrix(x, data);


        }

        public static bool containsNode(XDialog xDlg, string treeTag, string nodeTag)
        {
            bool output = false;

            xDlg.X.Player.Execute(() =>
            {
                output = xDlg.GetMultiTreeViewModel(treeTag).HasTreeNode(nodeTag);
            });
            return output;
        }

        /// <summary>
        /// Return the text of an Equation label (for compiling dialog)
        /// </summary>
        /// <param name="xdlg">Dialog instance</param>
        /// <param name="labelTag">Equation label tag</param>
        public static string getEquationLabelText(XDialog xdlg, string labelTag)
        {
            string output = null;

            xdlg.X.Player.Execute(() =>
            {
                output = xdlg.GetEquationLabel(labelTag).Equation;
            });

            return output;
        }

        public static string[] getTreeSelection(XDialog xDlg, string treeTag)
        {
            string[] output = null;

            xDlg.X.Player.Execute(() =>
            {
                output = xDlg.GetMultiTreeViewModel(treeTag).GetSelectionObjects();
            });

            return output;
        }

        /// <summary>
        /// Only direct Section children of the panel are read. A tag that is neither a string nor a
        /// WidgetPath gives "".
        /// </summary>
        public static string[] getFormSectionTags(XDialog xDlg, string formTag)
        {
            string[] output = null;

            xDlg.X.Player.Execute(() =>
            {

                StackPanel form = xDlg.GetStackPanel(formTag);

                IEnumerable<IxteTia.Section> sections = form.Children.OfType<IxteTia.Section>();

                output = new string[sections.Count()];
                int i = 0;
                foreach(var section in sections)
                {
                    output[i++] = section.Tag is string? (string) section.Tag 
                                : section.Tag is WidgetPath? (section.Tag as WidgetPath).WidgetTag
                                : "";
                }
            });

            return output;
        }

        /// <summary>
        /// Returns the card tag of the first visible child of the card panel grid, or null if none
        /// is visible. A missing panel throws.
        /// </summary>
        public static string getSelectedCard(XDialog xDlg, string cardPanelTag)
        {
            string output = null;

            xDlg.X.Player.Execute(() =>
            {
                if (xDlg.HasControl(cardPanelTag))
                {
                    var panel = (Grid) xDlg.GetFrameworkElement(cardPanelTag);

                    FrameworkElement visible = null;
                    foreach(FrameworkElement child in panel.Children)
                    {
                        if(child.Visibility == Visibility.Visible)
                        {
                            visible = child;
                            break;
                        }
                    }

                    if (visible != null)
                    {
                        output = ((WidgetPath)visible.Tag).CardTag;
                    }
                }
                else
                {
                    throw new ArgumentException("Failed to find tabbed pane with tag '" + cardPanelTag + "'.");
                }

            });
            return output;
        }

        /// <summary>
        /// Tries the list-box form first ("internal_list_box", with no underscore), then the
        /// tab-widget form ("_internal_tab_widget"), then a plain TabPane with the tag itself. If
        /// none exists, it throws.
        /// </summary>
        public static string getSelectedTab(XDialog xDlg, string tabbedPaneTag)
        {
            string output = null;

            xDlg.X.Player.Execute(() =>
            {
                if (xDlg.HasControl(tabbedPaneTag + "internal_list_box"))
                {
                    var listControl = (ListBox)xDlg.GetControl(tabbedPaneTag + "internal_list_box");
                    var item = (ItemModel)listControl.SelectedItem;
                    output = item.Tag;
                }
                else if (xDlg.HasControl(tabbedPaneTag + "_internal_tab_widget"))
                {
                    var tabControl = (TabPane)xDlg.GetControl(tabbedPaneTag + "_internal_tab_widget");
                    var tabItem = (TabItem)tabControl.SelectedItem;

                    output = ((WidgetPath)tabItem.Tag).WidgetTag;
                }
                else if (xDlg.HasControl(tabbedPaneTag))
                {
                    var tabControl = (TabPane)xDlg.GetControl(tabbedPaneTag);
                    var tabItem = (TabItem)tabControl.SelectedItem;
                    output = ((WidgetPath)tabItem.Tag).WidgetTag;
                }

                else
                {
                    throw new ArgumentException("Failed to find tabbed pane with tag '" + tabbedPaneTag + "'.");
                }

            });
            return output;
        }

        /// <summary>
        /// Get selected rows in form editor grid.
        /// 
        /// Note "Graphics" must be clicked in the Model Builder tree first.
        /// </summary>
        /// <param name="xDlg">current XDialog instance</param>
        /// <returns>All rows selected in the grid</returns>
        public static int[] formEditorGetGridRowSelection(XDialog xDlg)
        {
            // Starts as an empty array, so it is never null if Execute does not run the callback.
            // The result is sorted ascending.
            int[] row = new int[0];
            xDlg.X.Player.Execute(() =>
            {
                var list = xDlg.GetFormEditorManager().TableLayoutManager.SelectedRows;
                row = list.ToArray();
                Array.Sort(row);
            }); 
            return row;
        }

        /// <summary>
        /// Get selected columns in form editor grid.
        /// 
        /// Note "Graphics" must be clicked in the Model Builder tree first.
        /// </summary>
        /// <param name="xDlg">current XDialog instance</param>
        /// <returns>All colummns selected in the grid</returns>
        public static int[] formEditorGetGridColumnSelection(XDialog xDlg)
        {
            int[] column = new int[0];
            xDlg.X.Player.Execute(() =>
            {
                var list = xDlg.GetFormEditorManager().TableLayoutManager.SelectedColumns;
                column = list.ToArray();
                Array.Sort(column);
            });
            return column;
        }

        /// <summary>
        /// Get selected cells in form editor grid.
        /// 
        /// Note "Graphics" must be clicked in the Model Builder tree first.
        /// </summary>
        /// <returns>All cells selected in the grid, as an array of 2-element arrays {int row, int col}, sorted by row then column.</returns>
        public static int[][] formEditorGetGridCellSelection(XDialog xDlg)
        {
            // Cells come as key/value pairs (row, col) and are sorted after the UI call: by row,
            // then by column. For example, {(2,1),(0,3),(0,1)} becomes {(0,1),(0,3),(2,1)}.
            int[][] output = null;
            xDlg.X.Player.Execute(() =>
            {
                var list = xDlg.GetFormEditorManager().TableLayoutManager.SelectedCells;
                output = list.Select(v => new int[] { v.Key, v.Value }).ToArray();
            });
            Comparison<int[]> sort = (int[] x, int[] y) => {
                return x[0] < y[0] ? -1 :
                        x[0] > y[0] ? 1 :
                        x[1] < y[1] ? -1 :
                        x[1] > y[1] ? 1 : 0;
            };
            Array.Sort(output, sort);
            return output;
        }

        /// <summary>
        /// Utility method to return dialog box width (if open)
        /// </summary>
        /// <param name="xDlg">current dialog instance</param>
        /// <returns> dialog box width</returns>
		public static int getDialogBoxWidth(XDialog xDlg)
		{
			int output = 0;
			xDlg.X.Player.Execute(() =>
			{
				// Measures the window at the top of the dialog window stack, which is not
				// necessarily xDlg's own window. The width is truncated to int.
				output = (int)xDlg.X.MainWindow.DialogViewManager.Windows[xDlg.X.MainWindow.DialogViewManager.DialogWindowStack.Peek()].ActualWidth;
			});
			return output;
		}

        /// <summary>
        /// Utility method to return dialog box height (if open)
        /// </summary>
        /// <param name="xDlg">current dialog instance</param>
        /// <returns>dialog box height</returns>
		public static int getDialogBoxHeight(XDialog xDlg)
		{
			int output = 0;
			xDlg.X.Player.Execute(() =>
			{
				// Uses the top of the dialog window stack, as the width method does.
				output = (int)xDlg.X.MainWindow.DialogViewManager.Windows[xDlg.X.MainWindow.DialogViewManager.DialogWindowStack.Peek()].ActualHeight;
			});
			return output;
		}

        /// <summary>
        /// utility method to check if dialog box is resizable.
        /// </summary>
        /// <param name="xDlg">current dialog instance</param>
        /// <returns>boolean value indicating if the dialog box is resizable</returns>
		public static bool isDialogBoxResizable(XDialog xDlg)
		{
			bool output = false;
			xDlg.X.Player.Execute(() =>
			{
				// Only CanResize counts. CanResizeWithGrip and the other modes give false.
				output = xDlg.X.MainWindow.DialogViewManager.Windows[xDlg.X.MainWindow.DialogViewManager.DialogWindowStack.Peek()].ResizeMode == ResizeMode.CanResize;
			});
			return output;
		}

        /// <summary>
        /// Send keyboard stroke to the current window.  See the accepted options here [http://msdn.microsoft.com/en-us/library/System.Windows.Forms.SendKeys.aspx]
        /// </summary>
        public static void sendKeystroke(string Keystroke)
        {
            // Not wrapped in Player.Execute. SendWait sends to whatever window has focus and
            // blocks until the keys are processed.
            System.Windows.Forms.SendKeys.SendWait(Keystroke);
        }

        /// <summary>
        /// get boolean value indicating if line wrap is set in a text area
        /// </summary>
        /// <param name="xdlg">current XDialog Instance</param>
        /// <param name="areaName">tag associated with the text area</param>
        /// <returns>boolean value indicating if line wrap is set</returns>
        public static bool isLineWrap(XDialog xdlg, string areaName)
		{
			bool output = false;

			xdlg.X.Player.Execute(() =>
				{
					IxteTia.Controls.TextArea widget = (IxteTia.Controls.TextArea)xdlg.GetControl(areaName);
					output = widget.TextAreaBox.TextWrapping == System.Windows.TextWrapping.Wrap ? true : false;
				});

			return output;
		}



		/// <summary>
		/// Get text of the webbrowser's current page
		/// </summary>
		/// <param name="xdlg">current x dialog instance</param>
		/// <param name="webBrowser">tag associated with the web browser</param>
		/// <returns>the contents of the web page in the web browser</returns>
		public static string getWebBrowserPage(XDialog xdlg, string webBrowser)
        {
            string output = null;

            xdlg.X.Player.Execute(() => {

                if (xdlg.HasControl(webBrowser))
                {
                    var widget = xdlg.GetFrameworkElement(webBrowser) as System.Windows.Controls.WebBrowser;

                    // Any failure while reading the HTML body is rethrown as an
                    // ApplicationException, with the original exception as its cause.
                    try
                    {
                        output = ((mshtml.HTMLDocument)widget.Document).body.innerText;
                    }
                    catch (Exception e)
                    {
                        throw new ApplicationException("Failed to retrieve document body.", e);
                    }
                }
                else
                {
                    throw new ArgumentException("Failed to find web page with tag '" + webBrowser + "'.");
                }
            });

            return output;
        }

        /// <summary>
        /// get URL of the web page being shown in the web browser
        /// </summary>
        /// <param name="xdlg">current X dialog instance</param>
        /// <param name="webBrowser">tag associated with the web browser</param>
        /// <returns>url of the web page currently in shown in the web browser</returns>
        public static string getWebBrowserLocation(XDialog xdlg, string webBrowser)
        {
            string output = null;

            xdlg.X.Player.Execute(() => {

                if (xdlg.HasControl(webBrowser))
                {
                    var widget = xdlg.GetFrameworkElement(webBrowser) as System.Windows.Controls.WebBrowser;
                    output = widget.Source.OriginalString;
                }
                else
                {
                    throw new ArgumentException("Failed to find web page with tag '" + webBrowser + "'.");
                }
            });

            return output;
        }

        /// <param name="xdlg">current X dialog instance</param>
        /// <param name="webBrowser">tag associated with the web browser</param>
        /// <param name="handler">callback function</param>
        public static Object addBrowserEventHandler(XDialog xdlg, string webBrowser, Action<XDialogUtil.WidgetEvent> handler)
        {
            // The handler is built outside the UI call and returned as the token. The same
            // delegate instance has to be given to removeBrowserEventHandler, or the -= has no
            // effect.
            LoadCompletedEventHandler onLoadCompleted =
                    (object s, NavigationEventArgs e) =>
                    {
                        handler(new XDialogUtil.WidgetEvent("LoadCompleted"));
                    };

            xdlg.X.Player.Execute(() => {

                if (xdlg.HasControl(webBrowser))
                {
                    var widget = xdlg.GetFrameworkElement(webBrowser) as System.Windows.Controls.WebBrowser;
 
                    widget.LoadCompleted += onLoadCompleted;

                }
                else
                {
                    throw new ArgumentException("Failed to find web page with tag '" + webBrowser + "'.");
                }
            });

            return onLoadCompleted;
        }

        /// <summary>
        /// remove the event handler
        /// </summary>
        /// <param name="xdlg">current X dialog instance</param>
        /// <param name="webBrowser">tag associated with the web browser</param>
        /// <param name="token">callback function</param>
        public static void removeBrowserEventHandler(XDialog xdlg, string webBrowser, Object token)
        {
            xdlg.X.Player.Execute(() => {

                if (xdlg.HasControl(webBrowser))
                {
                    var widget = xdlg.GetFrameworkElement(webBrowser) as System.Windows.Controls.WebBrowser;

                    // The token must be the LoadCompletedEventHandler returned by
                    // addBrowserEventHandler. Any other object makes the cast throw.
                    widget.LoadCompleted -= (LoadCompletedEventHandler)token;

                }
                else
                {
                    throw new ArgumentException("Failed to find web page with tag '" + webBrowser + "'.");
                }
            });

        }

        /// <summary>
        /// Object encapsulating the name of the event.
        /// </summary>
        public class WidgetEvent
        {
            public string name { get; set; }

            public WidgetEvent(string name)
            {
                this.name = name;
            }
        }

        /// <summary>
        /// Return whether a tree node is expanded or not.
        /// </summary>
        public static bool isTreeNodeExpanded(XDialog xdlg, string treeTag, string nodeTag)
        {
            bool output = false;

            xdlg.X.Player.Execute(() =>
            {
                output = xdlg.GetMultiTreeViewModel(treeTag).GetTreeNode(nodeTag).IsExpanded;
            });
            return output;
        }

    }
}
