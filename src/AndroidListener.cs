/*
 * Connects Unity to an Android dialog plugin. It creates a Java DialogViewer object on first need
 * and asks it to show OK, yes/no and rate-us dialogs. Public methods take the button results and
 * the rate-us result code. Each OK or yes/no request stores its callback in DialogClosed,
 * replacing any that is still pending, and OnDialogClosed hands that callback the result once. If
 * the plugin object cannot be created, the show methods return without showing anything and leave
 * the callback stored.
 */
using System;



using System.Collections.Generic;

using UnityEngine;



public class AndroidListener : MonoBehaviour, ICommonListener

{	

	#region ICommonListener implementation

	public event Action<bool> OnClose;

	public event Action<string> MOkClicked;

	public event Action<string> MCancelClicked;

	public event Action<bool> MCloseClicked;

	public event Action<bool> DialogClosed;



	#endregion



	static Dictionary<string, int> aiv;



	private AndroidJavaObject mPluginAPI

	{

		get;

		set;

	}



	public void Start()

	{

		LoadPlugin();

	}



	private void LoadPlugin()

	{

		// The early return keeps repeated calls from creating a second Java object.
		if (mPluginAPI != null)

			return;



		try

		{

			mPluginAPI = new AndroidJavaObject("com.dorralin.dw.utils.dialogs.DialogViewer");

		}

		catch (Exception ex)

		{

			// After a failure mPluginAPI stays null, which is why each show method checks it again
			// after retrying.
			DebugLogs.D.LogException("PlugIn", ex);

		}

	}



	public void ShowOkDialog(string title, string message, string yesButtonText, Action<bool> onDialogClosed)

	{

		// The callback is assigned, not added, so a new dialog drops a callback still waiting from
		// an earlier one.
		DialogClosed = onDialogClosed;



		if (mPluginAPI == null)

		{

			LoadPlugin();

		}



        // This second check covers LoadPlugin failing; the callback set above stays stored even
        // though no dialog appears.
        if (mPluginAPI == null)
            return;
        mPluginAPI.Call<string>("ShowOkDialog", title, message, yesButtonText);

	}



	public void ShowYesNoDialog(string title, string message, string yesButtonText, string noButtonText, Action<bool> onDialogClosed)

	{

		DialogClosed = onDialogClosed;



		if (mPluginAPI == null)

		{

			LoadPlugin();

		}



		if (mPluginAPI == null)
			return;
		mPluginAPI.Call<string>("ShowYesNoDialog", title, message, yesButtonText, noButtonText);

	}



	public void ShowRateUsDialog()

	{

		// Unlike the other two dialogs, this one stores no callback in DialogClosed.
		if (mPluginAPI == null)

		{

			LoadPlugin();

		}



		string title = Locale.Instance.GetString("rate_us_dialog_title");

		string message = Locale.Instance.GetString("rate_us_dialog_message");

		string yesButton = Locale.Instance.GetString("rate_us_dialog_ok");

		string neverButton = Locale.Instance.GetString("rate_us_dialog_never");

		string laterButton = Locale.Instance.GetString("rate_us_dialog_later");



		if (mPluginAPI == null)
			return;
		mPluginAPI.Call<string>("ShowRateUsdDialog", title, message, yesButton, neverButton, laterButton);

	}



	public void OkClicked(string message)

	{

        // Only OK raises MOkClicked; cancel and close report false through OnDialogClosed and
        // raise no event of their own.
        if(MOkClicked!=null)

            MOkClicked(message);


		OnDialogClosed(true);



	}



	public void CancelClicked(string message)

	{

		OnDialogClosed(false);

	}



	public void CloseClicked(bool result)

	{

		OnDialogClosed(false);

	}



	public void OnDialogClosed(bool result)

	{

		DebugLogs.D.Log("PlugIn", "OnDialogClosed:" + result);



		if( DialogClosed != null )

		{

			Action<bool> callback = DialogClosed;

			// Cleared before invoking, so each callback fires at most once.
			DialogClosed = null;
			callback(result);

		}

	}



	public void HandleRateUsResult(string rateUsResult)

	{

		// "0" and "1" both set DateForRateUsDialog to int.MaxValue, the largest value an int
		// holds, and "1" also opens the store page. "2" and any other string change nothing.
		switch(rateUsResult)

		{

		case "0":

			PlayerPreferences.DateForRateUsDialog = int.MaxValue;

			break;

		case "1":

			PlayerPreferences.DateForRateUsDialog = int.MaxValue;

			OpenRateUsView();

			break;

		case "2":

			//Later button

			break;

		}

	}



	public void OpenRateUsView()

	{

        // AndroidJavaClass needs an Android runtime, so the redirect is skipped in the editor.
        if (!Application.isEditor)

		{

			try

			{

				// The using block disposes the Java class reference after the static call, even if
				// the call throws.
				using (var redirecter = new AndroidJavaClass("com.dorralin.dw.utils.RedirectUtil"))

				{

					redirecter.CallStatic("RedirectToGooglePlay");



				}

			}

			catch (Exception ex)

			{

				DebugLogs.D.LogException("PlugIn", ex);

			}



		}

	}

}
