/*
 * Declares enums for four coin packages, what a shortfall concerns, and requested resources.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Purchasing;


public enum CoinPackage { Package1, Package2, Package3, Package4 }

public enum InsufficientType { Toolkit, Skin, UnlockMap, None }

public enum RequestObject { Coin, Energy }
