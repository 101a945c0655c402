/*
 * A string-keyed bag of untyped values on an object; EggFlyEffectMediator reads its entries by
 * key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EffectParameters : MonoBehaviour
{
    public EffectParameters()
    {
        Values = new Dictionary<String, System.Object>();
    }
    
    public Dictionary<String, System.Object> Values { get; set; }
}
