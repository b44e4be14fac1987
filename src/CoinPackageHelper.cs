using UnityEngine;

public static class CoinPackageHelper
{
    /// <summary>
    /// Gives the coin amount for each package. Any value not listed yields 0.
    /// </summary>
    public static int GetCoins(this CoinPackage package)
    {
        if (package == CoinPackage.Package1) return 750;
        if (package == CoinPackage.Package2) return 4500;
        if (package == CoinPackage.Package3) return 9750;
        if (package == CoinPackage.Package4) return 21000;
        return 0;
    }
}
