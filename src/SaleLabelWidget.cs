/*
 * Switches a price display between a plain base label and a sale view of old price, new price and
 * a stroke; Disable and Enable each show one of the two.
 */
using UnityEngine;

public class SaleLabelWidget : MonoBehaviour
{
	[SerializeField]
	private UILabel beforeSaleLabel;

	[SerializeField]
	private UILabel saleLabel;

	[SerializeField]
	private UISprite stroke;

	[SerializeField]
	private UILabel baseLabel;

	public void Disable() {
		Disabler.SetActive(beforeSaleLabel, false);
		Disabler.SetActive(saleLabel, false);
		Disabler.SetActive(stroke, false);
		Disabler.SetActive(baseLabel, true);
	}

	public void Enable(string _newPrice) {
		// The old price is copied from baseLabel, so baseLabel must hold the regular price when
		// Enable is called.
		beforeSaleLabel.text = baseLabel.text;
		saleLabel.text = _newPrice;

		Disabler.SetActive(beforeSaleLabel, true);
		Disabler.SetActive(saleLabel, true);
		Disabler.SetActive(stroke, true);
		Disabler.SetActive(baseLabel, false);
	}
}
