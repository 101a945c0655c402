/*
 * When an FXDelayer is attached, stops every child particle system so only its delayed Play starts
 * them. It then blocks screen input, hides the screen layer and enables the focus effect.
 * EnableInput undoes those three GuiManager settings.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ClawMediator : MonoBehaviour
{
    private void Start()
    {
        if(gameObject.GetComponent<FXDelayer>() != null)
        {
            List<ParticleSystem> particleList = gameObject.GetComponentsInChildren<ParticleSystem>().ToList<ParticleSystem>();

            foreach (ParticleSystem ps in particleList)
            {
                ps.Stop();
            }
        }               
        GuiManager.I.AnyScreenInput = false;
        GuiManager.I.HideScreenLayer(false);        
        GuiManager.I.EnableFocuseEffect();
	}

    public void EnableInput()
    {
        GuiManager.I.AnyScreenInput = true;        
        GuiManager.I.ShowScreenLayer();
        GuiManager.I.DisableFocuseEffect();
    }

    public void ShowDialog()
    {
        // Opens a DialogGoldenClawTraiderMediator in front of existing dialogs and initialises it.
        GuiManager.I.ShowDialog<DialogGoldenClawTraiderMediator>(null, null, ShowMethod.AddFront, null)
            .Init();
    }
}
