/*
 * Results of acting on a selected map object, None being zero.
 */
using UnityEngine;
using Assets.Scripts.Infrastracture.Services;
using Newtonsoft.Json;

public enum SelecectedMapObjectResult
{
    None,
    Clone,
    Info,
    Move,
    Upgrade,
    Sell,
    Close
}
