using Garsatia.Gui;
using System;
using UnityEngine;

// класс базового окна диалога, который предоставляет возможность вписать свой текст, 
// свой заголовок, имеет различные варианты сценариев и закрывается тогда, когда закроемся мы в родителе
// код ответственный за кнопки отвечает тот, кто создает этот диалог
public class DLFDialogBlockerMediator : ViewBase
{
	// чтобы визуально не изменять кнопки для разных нужд диалога
	public enum EDLFDialogBlockerType
	{
		OK_BUTTON,
		YES_NO_BUTTON
	}

	public EDLFDialogBlockerType DialogType = EDLFDialogBlockerType.OK_BUTTON;

	// компоненты для обращения из инспектора юнити
	[SerializeField]
	private UIButton	mButtonOk; 			// кнопка окэй
	[SerializeField]
	private UIButton	mButtonYes; 		// кнопка Yes
	[SerializeField]
	private UIButton	mButtonNo; 			// кнопка No
	[SerializeField]
	private UILabel		mCaption;			// заголовок диалога
	[SerializeField]
	private UILabel		mMessage;			// сообщение

	// ------------------------------------------
	// ===== UNITY FUNCTIONS ====================
	// ------------------------------------------
	void Awake()
	{
		// Every inspector reference is checked on wake so a badly set up prefab fails at once
		// rather than in Init.
		if(null == mButtonOk)
		{
			throw new Exception("mButtonOk должно быть задано в медиаторе DLFDialogBlockerMediator");
		}
		if(null == mButtonYes)
		{
			throw new Exception("mButtonYes должно быть задано в медиаторе DLFDialogBlockerMediator");
		}
		if(null == mButtonNo)
		{
			throw new Exception("mButtonNo должно быть задано в медиаторе DLFDialogBlockerMediator");
		}
		if(null == mCaption)
		{
			throw new Exception("mCaption должно быть задано в медиаторе DLFDialogBlockerMediator");
		}
		if(null == mMessage)
		{
			throw new Exception("mMessage должно быть задано в медиаторе DLFDialogBlockerMediator");
		}
	}

	// ------------------------------------------
	// ===== PUBLIC METHODS =====================
	// ------------------------------------------
	public void Init(	string caption_text, 
		string message_text,  
		EDLFDialogBlockerType type)
	{
		DialogType = type;

		mCaption.text = caption_text;
		mMessage.text = message_text;

		// Only one button set stays active, so the other variant's buttons cannot be clicked by
		// mistake.
		if (DialogType == EDLFDialogBlockerType.OK_BUTTON)
		{
			NGUITools.SetActive(mButtonOk.gameObject, true);
			NGUITools.SetActive(mButtonNo.gameObject, false);
			NGUITools.SetActive(mButtonYes.gameObject, false);
		}
		else if (DialogType == EDLFDialogBlockerType.YES_NO_BUTTON)
		{
			NGUITools.SetActive(mButtonOk.gameObject, false);
			NGUITools.SetActive(mButtonNo.gameObject, true);
			NGUITools.SetActive(mButtonYes.gameObject, true);
		}
		else
		{
			// This is reached only when a value outside the two enum members is cast in.
			throw new Exception("в Init DLFDialogBlockerMediator передан не известный тип");
		}
	}


	public override ViewType ViewType 
	{
		get { return ViewType.Dialog; }
	}

}
