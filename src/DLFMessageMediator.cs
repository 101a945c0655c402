/*
 * Message window with a caption, a text and up to three optional buttons (No, OK, Yes), plus a
 * Cancel button that always closes the window. Init hides all three optional buttons first, then
 * shows only those given a non-null handler. Because of this, a reused window does not keep
 * buttons from a previous Init. Each handler replaces the button's onClick and does not close the
 * window unless it calls CloseWidget.
 */
using UnityEngine;

/// <summary>
/// Окно сообщения
/// </summary>
public class DLFMessageMediator : ViewBase
{
	#region Unity fields
	
	[SerializeField]
	private UILabel CaptionLabel = null;

	[SerializeField]
	private UILabel MessageLabel = null;
	
    [SerializeField]
    private UIButton NoBtn = null;
    
    [SerializeField]
	private UIButton OKBtn = null;
	
	[SerializeField]
	private UIButton YesBtn = null;
	
	[SerializeField]
	private UIButton CancelBtn = null;
	#endregion

	#region Properties
    public override ViewType ViewType
    {
        get { return ViewType.Unknown; }
    }
	#endregion

	#region Public

    public override void OnCreate()
    {

    }


	/// <summary>
	/// Close window
    /// </summary>
	public void CloseWidget()
	{
        // CloseWidget is shared by the Cancel handler and by outside callers.
        Close();
    }
	#endregion ////////////////////////////

	
	private void OnCancelButton_Click(GameObject sender)
	{
		CloseWidget();
	}

	/// <summary>
	///  Show message
	/// </summary>
	/// <param name="CaptionStr">Window caption</param>
	/// <param name="MessageStr">Message text</param>
	/// <param name="NoFunc">"No" button handler</param>
	/// <param name="OKFunc">"OK" button handler</param>
	/// <param name="YesFunc">"Yes" button handler</param>
	public void Init(string CaptionStr
			         , string MessageStr
			         , UIEventListener.VoidDelegate NoFunc = null
			         , UIEventListener.VoidDelegate OKFunc = null
	                 , UIEventListener.VoidDelegate YesFunc = null)
	{
		NGUITools.SetActive(NoBtn.gameObject, false);
		NGUITools.SetActive(OKBtn.gameObject, false);
		NGUITools.SetActive(YesBtn.gameObject, false);
		
		// Assigning with = rather than += means repeated Init calls do not stack Cancel handlers.
		UIEventListener.Get(CancelBtn.gameObject).onClick = OnCancelButton_Click;
		
		CaptionLabel.text = CaptionStr;
		MessageLabel.text = MessageStr;
		
		// Unity's Destroy takes effect later in the frame, so childCount does not shrink during
		// this loop and every child is reached.
		for (int i = 0; i < MessageLabel.transform.childCount; i++)
		{
			GameObject.Destroy(MessageLabel.transform.GetChild(i).gameObject);
		}
		// NGUI adds a collider sized to the label's widget.
		NGUITools.AddWidgetCollider(MessageLabel.gameObject);
		
		// A button is shown only when its handler is non-null. Passing only OKFunc, for example,
		// gives a window with OK and Cancel.
		if (NoFunc != null)
		{
			UIEventListener.Get(NoBtn.gameObject).onClick = NoFunc;
			NGUITools.SetActive(NoBtn.gameObject, true);
		}
		
		if (OKFunc != null)
		{
			UIEventListener.Get(OKBtn.gameObject).onClick = OKFunc;
			NGUITools.SetActive(OKBtn.gameObject, true);
		}
		
		if (YesFunc != null)
		{
			UIEventListener.Get(YesBtn.gameObject).onClick = YesFunc;
			NGUITools.SetActive(YesBtn.gameObject, true);
		}
	}
}
