/*
 * Opens the magic lab screen for this view. When the model asks for a quest hint, it runs that
 * hint once from the model's quest parameters, reading an element type from them and picking an
 * action by the model's state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MagicLabMapObjectView : MapObjectView<MagicLabMapObjectModel>
{
    public MagicLabMapObjectView(MagicLabMapObjectModel model, IServiceContainer container) : base(model, container)
    {
    }

    public void OnShowFromQuest()
    {
        Dictionary<string, object> serviceParams = Model.QuestServiceParams;

        if (serviceParams == null)
        {
            return;
        }

        int elementType;
        {
            object elementObj;
            // The value must be a numeric string; a missing or unparseable one throws, so neither
            // hint runs.
            if (!serviceParams.TryGetValue("element_types", out elementObj) || !Int32.TryParse((string) elementObj, out elementType))
            {
                throw new Exception("No element for GetEssenceHintAction");
            }
        }

        switch (Model.StateId)
        {
            case 2:
                ScreenMagicLabMediator screen = GuiManager.I.Screen.Current as ScreenMagicLabMediator;
                if (screen != null)
                {
                    screen.ShowDragonSelection(elementType);
                }
                break;

            case 3:
                QuestHintPool.HighlightUIButton("SpeedUpBtn");
                break;
        }
    }

    public override void ShowScreen()
    {   
        GuiManager.I.ShowScreen<ScreenMagicLabMediator>(false).Init(this);
        
        if (Model.NeedQuestHint)
        {
            OnShowFromQuest();
            // The flag is cleared only after the hint has run, so a throwing hint leaves it set.
            Model.NeedQuestHint = false;
        }
    }
}
