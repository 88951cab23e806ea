/*
 * Serializable data holding an UpgradeType plus int arrays _values, _coins and _feulCells.
 */
using System;

[System.Serializable]
public class Upgrades
{
    public 	UpgradeType _type;
    public 	int []	_values;
    public 	int []	_coins;
    public	int []	_feulCells;
};
