using UnityEngine;

using SmartFoxClientAPI.Data;

using Garsatia;
using Garsatia.Attributes;
using Garsatia.Components;
using Garsatia.Config;
using Garsatia.Core;
using Garsatia.Gui;
using Garsatia.Gui.Components;
using Garsatia.Gui.Dialogs;
using Garsatia.Gui.ViewModels;
using Garsatia.Gui.Views.News;
using Garsatia.Models;
using Garsatia.Networking;
using Garsatia.Networking.Requests;
using Garsatia.Networking.Requests.Exchange;
using Garsatia.Networking.Responses;
using Garsatia.Services;
using Garsatia.Services.Auth;
using Garsatia.Services.Battle;
using Garsatia.Services.Sound;
using Garsatia.Utils.Extentions;
using Garsatia.Utils.Mathematics;

/// <summary>
/// View model with no state or behaviour of its own; everything it offers comes from ViewModelBase
/// and the services in the container it is given.
/// </summary>
public class UILabelEffectViewModel : ViewModelBase
{
    public UILabelEffectViewModel(IServiceContainer container, IViewModelFactory factory)
        : base(container, factory) {}
}
