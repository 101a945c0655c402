/*
 * Shows a list of essence costs by filling child CostWidget components in order and hiding the
 * leftovers. Widgets are gathered on Start or the first SetData, whichever runs first, and each
 * widget's resource click is passed on as an EssenceCostVO through onEssenceClick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using UnityEngine;

public class EssenceCostListWidget : MonoBehaviour, IDisposable
{
    [HideInInspector]
    public Action<EssenceCostVO> onEssenceClick = EssenceCostVO => { };

    private CostWidget[] mCostWidgets;
    private static Action<EssenceCostVO> cbm;

    private void Start()
    {
        // Init subscribes to widget clicks, so this check keeps Start from subscribing again after
        // SetData already ran Init.
        if (mCostWidgets == null)
        {
            Init();
        }
    }

    private void Init()
    {
        mCostWidgets = GetComponentsInChildren<CostWidget>();
        foreach (var costWidget in mCostWidgets)
        {
            costWidget.onResourceClick += EssenceClickHandler;
        }
    }

    private void EssenceClickHandler(object _data)
    {
        // The cast relies on SetData having stored an EssenceCostVO as the widget's Data.
        onEssenceClick((EssenceCostVO)_data);
    }

    public void SetData(List<EssenceCostVO> _data, bool _relativePrice = true)
    {
        if (mCostWidgets == null)
        {
            Init();
        }

        // More entries than child widgets throws instead of dropping extras; fewer entries disable
        // the rest, e.g. 2 entries with 3 widgets show widgets 0 and 1 and hide widget 2.
        if (_data.Count > mCostWidgets.Length)
        {
            throw new System.ArgumentOutOfRangeException("Максимально можно отобразить только 3 виджета цены! Пришло " + _data.Count);
        }

        for (int i = 0; i < mCostWidgets.Length; i++)
        {
            CostWidget _costWidget = mCostWidgets[i];
            if (i < _data.Count)
            {
                EssenceCostVO _costVo = _data[i];
                _costWidget.Enabled = true;

				_costWidget.Data = _costVo;

				if (_relativePrice)
				{
					_costWidget.SetCost(_costVo.Availabele, _costVo.Require);
				}
				else
				{
					_costWidget.SetSingleCost(_costVo.Availabele, _costVo.Require);
				}

				if (_costVo.AtlasIcon != null)
                {
                    _costWidget.SetCost(_costVo.Require, _costVo.Availabele >= _costVo.Require);
                    _costWidget.SetAtlasIcon(_costVo.AtlasIcon);
                }
                else
                {
                    _costWidget.SetIcon(_costVo.Icon);
                }
            }
            else
            {
                _costWidget.Enabled = false;
            }
        }
    }

    public class EssenceCostVO
    {
        public string EssenceId;
        public long Availabele;
        public long Require;
        public string Icon;
        public string AtlasIcon;
        public string EssenceName;
        public int Weight;

    }

    public void Dispose()
    {
		onEssenceClick = null;
    }
}
