/*
 * Turns a server response that holds a "dialog" object into a native dialog and reports through a
 * callback whether the caller should continue. The message key is localized and formatted with the
 * string args. Each button has a caption, an optional break flag and an optional list of actions.
 * Two or more buttons give a yes/no dialog built from the first two, and one button gives an OK
 * dialog. The chosen button's actions run before the callback receives its continue value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class ServerMessageResolver: ServiceBase, IServerMessageResolver
{
    // fields
    private const string DIALOG = "dialog";
    private const string ARGS = "args";
    private const string BUTTONS = "buttons";
    private const string BREAK = "break";
    private const string ID = "id";
    private const string LINK = "link";
    private const string ACTIONS = "actions";
    private const string CAPTION = "caption";
    private const string MESSAGE = "message";

    // methods
    public void ResolveMessage(AJSValue data, Action<bool> continueCallback)
    {
        if (!IsDialogMessage(data))
        {
            // Data without a dialog is not an error; the caller just continues.
            if (continueCallback != null) 
                continueCallback(true);
            return;
        }

        var dialogData = data[DIALOG];
        var args = new List<string>();
        if (dialogData.HasProperty(ARGS))
        {
            // Args fill the localized message's placeholders by position, so the first arg fills
            // {0}.
            var argsData = dialogData[ARGS].ToList();
            foreach (var dataValue in argsData)
            {
                args.Add(dataValue.AsString);
            }
        }

        var buttonsData = dialogData[BUTTONS].ToList();
        // параметры для кнопок
        var continueResults = new bool[buttonsData.Count];
        // Index i of the three arrays describes button i; actions stay null for a button without
        // an actions entry.
        var actions = new AJSValue[buttonsData.Count];
        var captions = new string[buttonsData.Count];

        // обработка кнопок
        HandleButtons(buttonsData, ref continueResults, ref actions, ref captions);

        // если есть кнопки,то войдем
        if (buttonsData.Count > 0)
        {
            // Reached only with at least one button; with none, no dialog opens and
            // continueCallback is not invoked.
            string message = Locale.Instance.GetString(dialogData[MESSAGE].AsString);
            message = string.Format(message, args.ToArray());
            
            // если 2 кнопки,то делаем диалог ДА и НЕТ
            if (buttonsData.Count > 1)
            {
                Locator.DialogManager.ActionListener.ShowYesNoDialog(string.Empty, message, captions[0], captions[1], _b =>
                {
					// Yes maps to the first button and no to the second; any later buttons cannot
					// be chosen. Example: answering no with a second button whose break is true
					// gives buttonNum 1, runs that button's actions and passes false.
					int buttonNum = _b ? 0 : 1;
                    Process(continueResults[buttonNum], actions[buttonNum], continueCallback);
                });
            }
            // а иначе - просто подтверждающий диалог,только одну кнопку выводим
            else
            {
                Locator.DialogManager.ActionListener.ShowOkDialog(string.Empty, message, captions[0], (b)=>
                {
                    Process(continueResults[0], actions[0], continueCallback);
                });
            }
        }
    }

    private static bool IsDialogMessage(AJSValue _data)
    {
        return !IsEmpty(_data) && _data.IsObject && _data.HasProperty(DIALOG);
    }

    private static bool IsEmpty(AJSValue _data)
    {
        return _data == null || _data.IsNull;
    }

    private void Process(bool _continue, AJSValue _actions, Action<bool> _continueCallback)
    {
        ProcessActions(_actions);
        if (_continueCallback != null) 
            _continueCallback(_continue);
    }

    private void HandleButtons(List<AJSValue> _buttons, ref bool[] _continues, ref AJSValue[] _actions, ref string[] _captions)
    {
        for(int i = 0; i < _buttons.Count; i++)
        {
            // A button continues unless it sets break to true; a button without break continues.
            _continues[i] = _buttons[i].HasProperty(BREAK) ? !_buttons[i][BREAK].AsBool : true;

            if (_buttons[i].HasProperty(ACTIONS))
            {
                _actions[i] = _buttons[i][ACTIONS];
            }
            // A button without a caption uses the localized "ok" key.
            _captions[i] = Locale.Instance.GetString(_buttons[i].HasProperty(CAPTION) ? _buttons[i][CAPTION].AsString : "ok");
        }
    }

    private void ProcessActions(AJSValue _actions)
    {
        if (_actions == null)
            return;

        var actionsList = _actions.ToList(); 
        foreach (var action in actionsList)
        {
            // Actions without an id, or with an id other than gotolink and reloadapp, are ignored.
            if (action.HasProperty(ID))
            {
                var actionId = action[ID].AsString;
                //id действия
                switch (actionId)
                {
                    case "gotolink":
                        // The URL opens only when both args and args.link are present.
                        if (action.HasProperty(ARGS))
                        {
                            var argsAction = action[ARGS];
                            if (argsAction.HasProperty(LINK))
                            {
                                var link = argsAction[LINK].AsString;
                                UnityEngine.Application.OpenURL(link);
                            }
                        }
                        break;

                    case "reloadapp":
                        Locator.Updater.ReloadApp(ReloadResaon.ByServer, true);
                        break;
                }
            }
        }
    }
}
