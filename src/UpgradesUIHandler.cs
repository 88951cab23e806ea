using UnityEngine;

/// <summary>
/// UI handling for upgrade panel
/// </summary>
public class UpgradesUIHandler : MonoBehaviour 
{
	/// <summary>
	/// Holds the CarFactory component of a CarsInfo prefab instance that is parented under this
	/// object. Start creates one, and checkOnStart destroys the previous instance before creating
	/// the next.
	/// </summary>
	CarFactory _carsInfo;
	
	/// <summary>
	/// Current-value bars. setBarValues and checkOnStart fill each one with the selected car's
	/// current upgrade value divided by that stat's maximum.
	/// </summary>
	public UISprite _topSpeedBar;
	public UISprite _handlingBar;
	public UISprite _nosBar;
	
	/// <summary>
	/// The "Next" bars show the value after one more upgrade, over the same maximum, so they show
	/// how far the next purchase would move each bar.
	/// </summary>
	public UISprite _topSpeedBarNext;
	public UISprite _handlingBarNext;
	public UISprite _nosBarNext;
	
	/// <summary>
	/// Cached coin balance, read from CashFlow in Start, in checkOnStart and after every coin
	/// purchase. The affordability checks compare prices against this cache, not against CashFlow
	/// directly.
	/// </summary>
	int TotalCoins;
	
	public GameObject[] _confirmPurchase;
	
	/// <summary>
	/// Level indicator arrays are indexed by level, from 0 to 3. Start and the purchase methods
	/// only switch on the entry for the reached level, and setDeactive switches entries 0 to 3 off,
	/// so each array needs at least four entries.
	/// </summary>
	public GameObject[] _topSpeedLevelUI;
	public GameObject[] _handlingLevelUI;
	public GameObject[] _shieldLevelUI;
	public GameObject[] _nosLevelUI;
	
	public GameObject[] _upgradesButtons;
	
	public GameObject _popupUI;
	
	public UILabel _topSpeedPrice;
	public UILabel _handlingPrice;
	public UILabel _shieldPrice;
	public UILabel _nosPrice;
	
	Car _car;
	
	Car[] _cars;
	
	/// <summary>
	/// Levels are cached from CarInfoProvider for _carId. Purchase methods increment them and write
	/// them back, so the cache and the provider agree after each success.
	/// </summary>
	int _topSpeedCurrentLevel;
	int _handlingCurrentLevel;
	int _shieldCurrentLevel;
	int _nosCurrentLevel;
	
	/// <summary>
	/// Static, so it is set outside this instance before Start or checkOnStart runs. It indexes
	/// _carsInfo._cars and keys every CarInfoProvider call.
	/// </summary>
	public static int _carId;
	
	/// <summary>
	/// Static callback that NotifyDelegate invokes after each successful purchase. Being static, it
	/// is shared by every instance of this handler.
	/// </summary>
	public static OnUpgradeComplete _onUpgradeComplete;
	
	//Total feulcells
	int TotalFeulCells = 500;
	
	// subscribe to event
	void OnEnable ()
	{
		// checkOnStart rebinds the panel when the garage raises its upgrade-info event, and
		// setDeactive resets it on close. OnDisable removes both handlers, so a disabled panel
		// does not react.
		GarageSceneController.UpgradeInfoEventListener += checkOnStart;
		GarageSceneController.UpgradeInfoClosedEventListener += setDeactive;
	}

	// unsubscribe from event
	void OnDisable ()
	{
		GarageSceneController.UpgradeInfoEventListener -= checkOnStart;
		GarageSceneController.UpgradeInfoClosedEventListener -= setDeactive;
	}
	
	/// <summary>
	/// Awaking the instance of load car according to id.
	/// </summary>
	void Start () 
	{
		TotalCoins = CashFlow.GetTotalCash();
		
		GameObject carsInfoObject = Instantiate(Resources.Load("Prefabs/CarsInfo")) as GameObject;

		carsInfoObject.transform.parent = transform;
		_carsInfo = carsInfoObject.GetComponent<CarFactory>();
		
		// _carId must be a valid index into _cars, and each loaded level must be below the length
		// of its level UI array, or the indexing that follows throws.
		_car = _carsInfo._cars[_carId];
		
		_topSpeedCurrentLevel 	= CarInfoProvider.Instance.GetTopSpeedUpgradeCurrentLevel(_carId);
		_handlingCurrentLevel	= CarInfoProvider.Instance.GetHandlingUpgradeCurrentLevel(_carId);
		_shieldCurrentLevel		= CarInfoProvider.Instance.GetShieldUpgradeCurrentLevel(_carId);
		_nosCurrentLevel		= CarInfoProvider.Instance.GetNosUpgradeCurrentLevel(_carId);

		// Only the indicator for the current level is activated here. For example, a handling
		// level of 2 turns on _handlingLevelUI[2] and leaves the other entries as they were.
		_topSpeedLevelUI[_topSpeedCurrentLevel].SetActive(true);
		_handlingLevelUI[_handlingCurrentLevel].SetActive(true);
		
		_nosLevelUI[_nosCurrentLevel].SetActive(true);
		
		setBarValues();		
	}

	/// <summary>
	/// Update is called once per frame.
	/// </summary>
	void Update ()
	{		
	}
	
	/// <summary>
	/// Sets the bar values.
	/// </summary>
	void setBarValues()
	{
		// Both operands are cast to float, so the ratio keeps its fraction: a current value of 30
		// with a maximum of 120 fills the bar to 0.25. Because the division is floating point, a
		// maximum of 0 yields infinity or NaN instead of an exception.
		_topSpeedBar.fillAmount = ((float)CarInfoProvider.Instance.GetCurrentUpgradeValue(_carId, UpgradeType.TopSpeed) / (float)(CarInfoProvider.Instance.GetMaximumUpgradeValue(_carId, UpgradeType.TopSpeed)));
		_handlingBar.fillAmount = ((float)CarInfoProvider.Instance.GetCurrentUpgradeValue(_carId, UpgradeType.Handling) / (float)(CarInfoProvider.Instance.GetMaximumUpgradeValue(_carId, UpgradeType.Handling)));
		_nosBar.fillAmount		= ((float)CarInfoProvider.Instance.GetCurrentUpgradeValue(_carId, UpgradeType.Nos) / (float)(CarInfoProvider.Instance.GetMaximumUpgradeValue(_carId, UpgradeType.Nos)));
		
		// GetNextCurrentUpgradeValue is divided by the same maximum as the current bar, so both
		// bars of a stat share one scale.
		_topSpeedBarNext.fillAmount = ((float)CarInfoProvider.Instance.GetNextCurrentUpgradeValue(_carId, UpgradeType.TopSpeed) / (float)(CarInfoProvider.Instance.GetMaximumUpgradeValue(_carId, UpgradeType.TopSpeed)));
		_handlingBarNext.fillAmount = ((float)CarInfoProvider.Instance.GetNextCurrentUpgradeValue(_carId, UpgradeType.Handling) / (float)(CarInfoProvider.Instance.GetMaximumUpgradeValue(_carId, UpgradeType.Handling)));
		_nosBarNext.fillAmount		= ((float)CarInfoProvider.Instance.GetNextCurrentUpgradeValue(_carId, UpgradeType.Nos) / (float)(CarInfoProvider.Instance.GetMaximumUpgradeValue(_carId, UpgradeType.Nos)));
	}
	
	/// <summary>
	/// Resets the panel to its closed state. It hides the top speed, handling and nitro level
	/// indicators and all four confirmation panels, and shows the upgrade buttons again.
	/// </summary>
	void setDeactive()
	{
		for(int i = 0; i < 4; i++)
		{
			_topSpeedLevelUI[i].SetActive(false);
			_handlingLevelUI[i].SetActive(false);
			_nosLevelUI[i].SetActive(false);
			

			_confirmPurchase[i].SetActive(false);
			
			// The shield button, at index 2, is skipped, so its visibility is left as it was.
			if(i!=2)
				_upgradesButtons[i].SetActive(true);
		}		
	}

	/// <summary>
	/// Repeats the loading done in Start, with setBarValues inlined. It re-reads coins, rebuilds
	/// the car data for the current _carId, reloads all four levels and redraws every bar, so the
	/// panel follows whichever car was selected before the event fired.
	/// </summary>
	void checkOnStart()
	{
		TotalCoins = CashFlow.GetTotalCash();
		
		// Only the newest car data stays under the panel.
		if(_carsInfo != null)
		{
			Destroy(_carsInfo.gameObject);
		}
		GameObject carsInfoObject = Instantiate(Resources.Load("Prefabs/CarsInfo")) as GameObject;
		
		carsInfoObject.transform.parent = transform;
		_carsInfo = carsInfoObject.GetComponent<CarFactory>();
			
		_car = _carsInfo._cars[_carId];
		
		_topSpeedCurrentLevel 	= CarInfoProvider.Instance.GetTopSpeedUpgradeCurrentLevel(_carId);
		_handlingCurrentLevel	= CarInfoProvider.Instance.GetHandlingUpgradeCurrentLevel(_carId);
		_shieldCurrentLevel		= CarInfoProvider.Instance.GetShieldUpgradeCurrentLevel(_carId);
		_nosCurrentLevel		= CarInfoProvider.Instance.GetNosUpgradeCurrentLevel(_carId);
		
		print (_handlingCurrentLevel);
		
		_topSpeedLevelUI[_topSpeedCurrentLevel].SetActive(true);
		_handlingLevelUI[_handlingCurrentLevel].SetActive(true);
		
		_nosLevelUI[_nosCurrentLevel].SetActive(true);
		
		_topSpeedBar.fillAmount = ((float)CarInfoProvider.Instance.GetCurrentUpgradeValue(_carId, UpgradeType.TopSpeed) / (float)(CarInfoProvider.Instance.GetMaximumUpgradeValue(_carId, UpgradeType.TopSpeed)));
		_handlingBar.fillAmount = ((float)CarInfoProvider.Instance.GetCurrentUpgradeValue(_carId, UpgradeType.Handling) / (float)(CarInfoProvider.Instance.GetMaximumUpgradeValue(_carId, UpgradeType.Handling)));
		_nosBar.fillAmount		= ((float)CarInfoProvider.Instance.GetCurrentUpgradeValue(_carId, UpgradeType.Nos) / (float)(CarInfoProvider.Instance.GetMaximumUpgradeValue(_carId, UpgradeType.Nos)));
		
		_topSpeedBarNext.fillAmount = ((float)CarInfoProvider.Instance.GetNextCurrentUpgradeValue(_carId, UpgradeType.TopSpeed) / (float)(CarInfoProvider.Instance.GetMaximumUpgradeValue(_carId, UpgradeType.TopSpeed)));
		_handlingBarNext.fillAmount = ((float)CarInfoProvider.Instance.GetNextCurrentUpgradeValue(_carId, UpgradeType.Handling) / (float)(CarInfoProvider.Instance.GetMaximumUpgradeValue(_carId, UpgradeType.Handling)));
		_nosBarNext.fillAmount		= ((float)CarInfoProvider.Instance.GetNextCurrentUpgradeValue(_carId, UpgradeType.Nos) / (float)(CarInfoProvider.Instance.GetMaximumUpgradeValue(_carId, UpgradeType.Nos)));
	}
	
	public void onBackButton()
	{
		setDeactive();
	}
	
	/// <summary>
	/// Opens the confirmation panel only below the maximum level, but sets the price label in every
	/// case. At level 3 it reads _coins[3], so each _coins array needs four entries.
	/// </summary>
	public void onHandlingButton()
	{
		// Levels run 0 to 3, so a stat takes at most three purchases. _confirmPurchase and
		// _upgradesButtons follow the UpgradeType order: 0 is top speed, 1 handling, 2 shield and
		// 3 nitro.
		if(_handlingCurrentLevel < 3)
		{
			_confirmPurchase[1].SetActive(true);
			_upgradesButtons[1].SetActive(false);
		}	
		_handlingPrice.text = _car._upgradeInfo[(int)UpgradeType.Handling]._coins[_handlingCurrentLevel].ToString();
	}
		
	/// <summary>
	/// Same pattern for shield, at index 2.
	/// </summary>
	public void onShieldButton()
	{		
			if(_shieldCurrentLevel < 3)		
			{		
				_confirmPurchase[2].SetActive(true);
				_upgradesButtons[2].SetActive(false);
			}	
		_shieldPrice.text = _car._upgradeInfo[(int)UpgradeType.Shield]._coins[_shieldCurrentLevel].ToString();
	}
	
	/// <summary>
	/// Same pattern for top speed, at index 0.
	/// </summary>
	public void onTopSpeedButton()
	{
			if(_topSpeedCurrentLevel < 3)
			{												
				_upgradesButtons[0].SetActive(false);
				_confirmPurchase[0].SetActive(true);							
			}	
		_topSpeedPrice.text = _car._upgradeInfo[(int)UpgradeType.TopSpeed]._coins[_topSpeedCurrentLevel].ToString();
	}
	
	/// <summary>
	/// Same pattern for nitro, at index 3.
	/// </summary>
	public void onNosButton()
	{	
			if(_nosCurrentLevel < 3)
			{
				_confirmPurchase[3].SetActive(true);
				_upgradesButtons[3].SetActive(false);
			}	
		_nosPrice.text = _car._upgradeInfo[(int)UpgradeType.Nos]._coins[_nosCurrentLevel].ToString();
	}
	
	/// <summary>
	/// Coin purchase of a handling upgrade. It checks the level cap, then compares the cached
	/// balance with the price for the current level. For example, at level 1 with _coins[1] of 500
	/// and a balance of 800, it deducts 500, sets the level to 2, turns on _handlingLevelUI[2],
	/// saves the level, closes the confirmation, notifies listeners and redraws the bars.
	/// </summary>
	public void onCoinHandling()
	{
		if(_handlingCurrentLevel<3)
		{	
			if(TotalCoins>=_car._upgradeInfo[(int)UpgradeType.Handling]._coins[_handlingCurrentLevel])
			{
				CashFlow.DeductCashFromTotal(_car._upgradeInfo[(int)UpgradeType.Handling]._coins[_handlingCurrentLevel]);
				TotalCoins = CashFlow.GetTotalCash();
				// The level is incremented before the indicator is activated, so the newly reached
				// level (1 to 3) is the one switched on. Lower entries are not touched here.
				_handlingCurrentLevel+=1;
				_handlingLevelUI[_handlingCurrentLevel].SetActive(true);
				CarInfoProvider.Instance.SetHandlingUpgradeCurrentLevel(_carId, _handlingCurrentLevel);
				_confirmPurchase[1].SetActive(false);
				_upgradesButtons[1].SetActive(true);
				
				NotifyDelegate();
				
				setBarValues();
			}
			else
			{	
				Debug.Log("Unsuccessful");
				// With too few coins, only the popup is shown. The level, the balance and the open
				// confirmation panel stay unchanged.
				_popupUI.SetActive(true);
			}
		}		
	}
	
	/// <summary>
	/// Fuel cell purchase of a handling upgrade. It compares TotalFeulCells, which starts at 500
	/// and is only read in this class, with the _feulCells price. It saves level + 1 to the
	/// provider before updating the cached level, and it does not call setBarValues.
	/// </summary>
	public void onFuelCellHandling()
	{
		if(_handlingCurrentLevel<3)
		{			
			if(TotalFeulCells>=_car._upgradeInfo[(int)UpgradeType.Handling]._feulCells[_handlingCurrentLevel])
			{				
				CarInfoProvider.Instance.SetHandlingUpgradeCurrentLevel(_carId, _handlingCurrentLevel + 1);
				_confirmPurchase[1].SetActive(false);
				_handlingCurrentLevel+=1;
				_handlingLevelUI[_handlingCurrentLevel].SetActive(true);
			
				NotifyDelegate();
			}
			else
			{	
				Debug.Log("Unsuccessful");
				_popupUI.SetActive(true);
			}
		}		
	}

	/// <summary>
	/// Shield coin purchase. It follows the same steps as handling, but there is no shield level
	/// indicator and no shield bar, so neither is updated.
	/// </summary>
	public void onCoinShield()
	{
		if(_shieldCurrentLevel<3)
		{
			if(TotalCoins>=_car._upgradeInfo[(int)UpgradeType.Shield]._coins[_shieldCurrentLevel])
			{
				CashFlow.DeductCashFromTotal(_car._upgradeInfo[(int)UpgradeType.Shield]._coins[_shieldCurrentLevel]);
				TotalCoins = CashFlow.GetTotalCash();
				_shieldCurrentLevel+=1;
				CarInfoProvider.Instance.SetShieldUpgradeCurrentLevel(_carId, _shieldCurrentLevel);
				_confirmPurchase[2].SetActive(false);
				_upgradesButtons[2].SetActive(true);
				NotifyDelegate();
			}
			else
			{	
				Debug.Log("Unsuccessful");
				_popupUI.SetActive(true);
			}
		}		
	}

	/// <summary>
	/// Shield fuel cell purchase. It saves the next level, closes the confirmation and notifies
	/// listeners. No indicator or bar changes.
	/// </summary>
	public void onFuelCellShield()
	{
		if(_shieldCurrentLevel<3)
		{
			if(TotalFeulCells>=_car._upgradeInfo[(int)UpgradeType.Shield]._feulCells[_shieldCurrentLevel])
			{
				CarInfoProvider.Instance.SetShieldUpgradeCurrentLevel(_carId, _shieldCurrentLevel + 1);
				_confirmPurchase[2].SetActive(false);
				_shieldCurrentLevel+=1;
				NotifyDelegate();
			}
			else
			{	
				Debug.Log("Unsuccessful");
				_popupUI.SetActive(true);
			}
		}		
	}
	
	/// <summary>
	/// Top speed coin purchase. Same sequence as handling, using index 0 for the confirmation panel
	/// and button.
	/// </summary>
	public void onCoinTopSpeed()
	{
		if(_topSpeedCurrentLevel<3)
		{
			if(TotalCoins>=_car._upgradeInfo[(int)UpgradeType.TopSpeed]._coins[_topSpeedCurrentLevel])
			{
				CashFlow.DeductCashFromTotal(_car._upgradeInfo[(int)UpgradeType.TopSpeed]._coins[_topSpeedCurrentLevel]);
				TotalCoins = CashFlow.GetTotalCash();
				
				_topSpeedCurrentLevel+=1;
				_topSpeedLevelUI[_topSpeedCurrentLevel].SetActive(true);
				CarInfoProvider.Instance.SetTopSpeedUpgradeCurrentLevel(_carId, _topSpeedCurrentLevel);
				_confirmPurchase[0].SetActive(false);
				_upgradesButtons[0].SetActive(true);
				
				NotifyDelegate();
				setBarValues();
			}
			else
			{	
				Debug.Log("Unsuccessful");
				_popupUI.SetActive(true);
			}
		}		
	}

	/// <summary>
	/// Top speed fuel cell purchase. The provider is updated first, then the cached level and its
	/// indicator.
	/// </summary>
	public void onFuelCellTopSpeed()
	{
		if(_topSpeedCurrentLevel<3)
		{			
			if(TotalFeulCells>=_car._upgradeInfo[(int)UpgradeType.TopSpeed]._feulCells[_topSpeedCurrentLevel])
			{					
				CarInfoProvider.Instance.SetTopSpeedUpgradeCurrentLevel(_carId, _topSpeedCurrentLevel + 1);
				_confirmPurchase[0].SetActive(false);
				_topSpeedCurrentLevel+=1;
				_topSpeedLevelUI[_topSpeedCurrentLevel].SetActive(true);
				NotifyDelegate();
			}
			else
			{	
				Debug.Log("Unsuccessful");
				_popupUI.SetActive(true);
			}
		}		
	}

	/// <summary>
	/// Nitro coin purchase. Same sequence, using index 3, and it ends by redrawing the bars.
	/// </summary>
	public void onCoinNos()
	{
		if(_nosCurrentLevel<3)
		{
			if(TotalCoins>=_car._upgradeInfo[(int)UpgradeType.Nos]._coins[_nosCurrentLevel])
			{
				CashFlow.DeductCashFromTotal(_car._upgradeInfo[(int)UpgradeType.Nos]._coins[_nosCurrentLevel]);
				TotalCoins = CashFlow.GetTotalCash();
				_nosCurrentLevel+=1;
				_nosLevelUI[_nosCurrentLevel].SetActive(true);
				CarInfoProvider.Instance.SetNosUpgradeCurrentLevel(_carId, _nosCurrentLevel);
				_confirmPurchase[3].SetActive(false);
				_upgradesButtons[3].SetActive(true);
				NotifyDelegate();
				setBarValues();
			}
			else
			{	
				Debug.Log("Unsuccessful");
				_popupUI.SetActive(true);
			}
		}		
	}

	/// <summary>
	/// Nitro fuel cell purchase. It mirrors the top speed version with the nitro prices and
	/// indicators.
	/// </summary>
	public void onFuelCellNos()
	{
		if(_nosCurrentLevel<3)
		{			
			if(TotalFeulCells>=_car._upgradeInfo[(int)UpgradeType.Nos]._feulCells[_nosCurrentLevel])
			{									
				CarInfoProvider.Instance.SetNosUpgradeCurrentLevel(_carId, _nosCurrentLevel + 1);
				_confirmPurchase[3].SetActive(false);
				_nosCurrentLevel+=1;
				_nosLevelUI[_nosCurrentLevel].SetActive(true);
				NotifyDelegate();
			}
			else
			{	
				Debug.Log("Unsuccessful");
				_popupUI.SetActive(true);
			}
		}		
	}
	
	/// <summary>
	/// Takes no arguments, so subscribers learn only that an upgrade happened and must query
	/// CarInfoProvider for details.
	/// </summary>
	public delegate void OnUpgradeComplete();
	
	/// <summary>
	/// Notifies the delegate.
	/// </summary>
	void NotifyDelegate()
	{
		// The null check is needed because invoking a delegate field with no subscribers throws a
		// NullReferenceException.
		if(_onUpgradeComplete != null)
		{
			_onUpgradeComplete();
		}
	}
}
