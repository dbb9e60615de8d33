/*
 * Preloads every tab of a tab control by selecting each one in turn while the control is
 * invisible, then restores the original selection, shows the control and raises PreLoaded.
 * PreloadTab selects one tab and attaches a one-shot TabLoaded handler to LayoutUpdated. That
 * handler moves to the next index, wrapping modulo the item count, until it reaches the initially
 * selected tab, and then runs the completion action. A one-second fallback finishes the preload if
 * opacity is still zero. The handler checks that same opacity to stop the chain once the fallback
 * has run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading.Tasks;
using RallaVik;

namespace IxteTia.Controls {
    /// <summary>
    /// Flags shared with selection handling; in this code only SelectingDuringPreload is set,
    /// around each programmatic selection change.
    /// </summary>
    public class TabPane: TabControl {
        public bool SemiBlocked { get; set; }
        public bool ResetSemiBlocked { get; set; }
        public bool ProcessingChangeFromServer { get; set; }
        public bool SelectingDuringPreload { get; set; }
    }

    class PreloadedTabControl: TabPane {
        public delegate void PreLoadedTabs(PreloadedTabControl tabControl);

        public event PreLoadedTabs PreLoaded;

        public bool IsPreloaded { get; private set; }

        public void PreloadTabs() {
            // With zero or one tab there is nothing to cycle through, so opacity stays unchanged
            // and PreLoaded is not raised.
            if (this.Items.Count > 1) {
                int selected = this.SelectedIndex;
                // Zero opacity hides the tab switching and also marks the preload as still running
                // for preloadFinalize and TabLoaded.
                this.Opacity = 0;

                Action onAllLoaded = (() => {
                    this.SelectingDuringPreload = true;
                    try {
                        this.SelectedIndex = selected;
                    } finally {
                        this.SelectingDuringPreload = false;
                    }
                    this.Opacity = 1;
                    IsPreloaded = true;
                    if (PreLoaded != null) {
                        PreLoaded(this);
                    }
                });

                // Example: with three tabs and tab 2 selected, preloading visits tab 0, then tab
                // 1, then wraps to 2 and runs onAllLoaded.
                int nextTab = (selected + 1) % this.Items.Count;
                PreloadTab(this, (TabItem) this.Items[nextTab], selected, onAllLoaded);

                // Not awaited, so the one-second fallback runs alongside the layout-driven chain.
                preloadFinalize(selected);
            }
        }

        /// <summary>
        /// Fallback that finishes like onAllLoaded if the chain has not restored opacity within one
        /// second; whichever path finishes first sets opacity to 1, and that makes the other path
        /// skip.
        /// </summary>
        async private Task preloadFinalize(int selected) {
            await Task.Delay(1000);
            if (this.Opacity == 0) {
                this.SelectingDuringPreload = true;
                try {
                    this.SelectedIndex = selected;
                } finally {
                    this.SelectingDuringPreload = false;
                }
                this.Opacity = 1;
                IsPreloaded = true;
                if (PreLoaded != null) {
                    PreLoaded(this);
                }
            }
        }

        internal static void PreloadTab(TabPane tabPane, TabItem tab, int initiallySelected, Action onAllLoaded) {
            // The tab's index is stored so the handler knows where to continue from.
            TabLoaded tabLoaded = new TabLoaded(tabPane, initiallySelected, tabPane.Items.IndexOf(tab), onAllLoaded);
            // Subscribed before the selection changes, so the layout pass caused by selecting the
            // tab triggers the handler.
            tabPane.LayoutUpdated += tabLoaded.tab_LayoutUpdated;
            tabPane.SelectingDuringPreload = true;
            try {
                tabPane.SelectedItem = tab;
            } finally {
                tabPane.SelectingDuringPreload = false;
            }
        }
    }

    class TabLoaded {
        TabPane tabPane;
        int initiallySelected;
        int tabIndex;
        Action onAllLoaded;
       
        internal TabLoaded(TabPane tabPane, int initiallySelected, int tabIndex, Action onAllLoaded) {
            this.tabPane = tabPane;
            this.initiallySelected = initiallySelected;
            this.tabIndex = tabIndex;
            this.onAllLoaded = onAllLoaded;
        }
       
        /// <summary>
        /// Detaches itself first so that it runs once per tab, and later layout passes do not
        /// advance the chain again.
        /// </summary>
        internal void tab_LayoutUpdated(object sender, EventArgs e) {
            tabPane.LayoutUpdated -= tab_LayoutUpdated;
            // Opacity back at one means the one-second path already finished the preload.
            if (tabPane is PreloadedTabControl && tabPane.Opacity != 0) {
                return;
            }
            int nextTab = (tabIndex + 1) % tabPane.Items.Count;
            // Wrapping back to the initially selected index means every other tab has been laid
            // out once.
            if (nextTab == initiallySelected) {
                onAllLoaded();
            } else {
                PreloadedTabControl.PreloadTab(tabPane, (TabItem) tabPane.Items[nextTab], initiallySelected, onAllLoaded);
            }
        }
    }
}
