/*
 * Draws a debug side panel with IMGUI that shows one registered drawer at a time, chosen by tab.
 * Subscribe and Unsubscribe do nothing unless the config reports debug mode, and OnGUI is gated
 * the same way. OnGUI toggles the panel with a button. While the panel is open, it lists the
 * drawers that are neither null nor disposed and calls the selected drawer's OnGui inside a
 * vertical layout.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateMonoObject("IMGuiDrawer", false)]
public class IMGuiDrawingService : ServiceBaseMonoBehaviour, IIMGuiDrawingService
{
    #region Create no more more 
    //-------------------------------------
    //	Private Var
    //-------------------------------------
    private List<IGuiDrawer> _drawers = new List<IGuiDrawer>();
    /// <summary>
    /// Flipped by the edge button, which shows "&gt;" while the panel is open.
    /// </summary>
    private bool _screenIsShowing;
    private int _selectedTab;

    public IMGuiDrawingService() { }

    #endregion

    #region IIMGuiDrawingService implementation

    public void Subscribe(IGuiDrawer drawer)
    {
        if (drawer != null && Use<IConfig>().IsDebug) {
            _drawers.Add(drawer);
        }
    }

    public void Unsubscribe(IGuiDrawer drawer)
    {
        if (drawer != null && Use<IConfig>().IsDebug) {
            _drawers.Remove(drawer);
        }
    }

    #endregion

    #region Private methods

    // OnGUI is a message that is called for every GUI event
    void OnGUI()
    {
        if (Use<IConfig>().IsDebug) {
            int size = 50;
            Rect butRect = new Rect(Screen.width - size, 100, size, size);
            if (GUI.Button(butRect, (_screenIsShowing) ? ">" : "<")) {
                _screenIsShowing = !_screenIsShowing;
            }

            if (_screenIsShowing) {
                this.Container.UseMany<IGuiDrawer>();
                Rect rect = new Rect(0, 0, 500, Screen.height);
                GUI.Box(rect, string.Empty);
                GUILayout.BeginArea(rect);
                // Disposed drawers stay in _drawers and are filtered out only here, on every GUI
                // event.
                var liveDrawers = _drawers.Where(p => (p != null && !p.IsDisposed)).ToList();
                if (liveDrawers.Count > 0) {
                    string[] names = liveDrawers.Select(p => p.GetType().Name).ToArray();

                    // Clamps the tab when drawers go away: with tab 3 selected and two live
                    // drawers left, it becomes 1.
                    _selectedTab = Mathf.Min(_selectedTab, liveDrawers.Count - 1);

                    _selectedTab = GUILayout.Toolbar(_selectedTab, names);

                    GUILayout.Space(10);

                    IGuiDrawer iGuiDrawer = liveDrawers[_selectedTab];
                    GUILayout.BeginVertical();
                    iGuiDrawer.OnGui();
                    GUILayout.EndVertical();
                }
                GUILayout.EndArea();
            }
        }
    }


    #endregion
}
