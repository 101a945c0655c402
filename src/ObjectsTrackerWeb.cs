/*
 * Each frame, reports the components under the mouse: the NGUI-hovered object's components or
 * raycast Clickables, with null entries dropped.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

[CreateMonoObject("ObjectsTracker", true)]
public class ObjectsTrackerWeb : ServiceBaseMonoBehaviour, IObjectTracker
{
    IList<Component> mComponents;

    public event System.Action<IEnumerable<Component>> OnObjectsOver;

    void Update()
    {
        mComponents = new List<Component>();

        float x = Input.mousePosition.x;
        float y = Input.mousePosition.y;

        // Outside the screen the list stays empty and OnObjectsOver is not raised that frame.
        if (x < 0 || x > Screen.width || y < 0 || y > Screen.height)
        {
            return;
        }
        
        // A hovered object other than UICamera.fallThrough means the pointer is over the GUI, so
        // that object takes priority over the world.
        if (UICamera.hoveredObject != null && UICamera.hoveredObject != UICamera.fallThrough)
        {
            mComponents = UICamera.hoveredObject.GetComponents<Component>();
        }
        else if (Camera.main != null && !DragonScreenIsActive())
        {
            // The world raycast is skipped when there is no main camera or while the dragon screen
            // is shown.
            List<Clickable> list = ToolHelper.GetByRaycast<Clickable>(Input.mousePosition);
            for (int i = 0; i < list.Count; i++)
                AddComponent(list[i]);
        }

        // Drops entries that compare equal to null.
        mComponents = (from component in mComponents where component != null select component).ToList();

        if (OnObjectsOver != null)
            OnObjectsOver(mComponents);
    }

    bool DragonScreenIsActive()
    {
        return GuiManager.I != null && GuiManager.I.Screen != null && GuiManager.I.Screen.Current is ScreenDragonMediator;
    }

    void AddComponent(Component _component)
    {
        bool add = true;
        // While a tutorial bubble is open, only components the tutorial allows, or selected
        // Clickables, are reported.
        if (TutorialModel.InTutorialOld && GuiManager.I.TutorGUI.IsBubbleEnabled)
        {
            if (GuiManager.I.TutorGUI.HasRestrictions)
            {
                add = GuiManager.I.TutorGUI.IsTutorialEnabled(_component.gameObject);
            }
            else if (_component is Clickable)
            {
                add = ((Clickable)_component).Selected;
            }
        }

        if (add)
            mComponents.Add(_component);
    }
}
