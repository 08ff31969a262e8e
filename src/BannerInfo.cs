/*
 * Looks up a network by key and derives a banner request limit from its weight.
 */
using DLC;
using System;

public class BannerInfo 
{
	public NetworkInfo networkInfo;
    public int CurrentLimit;
    public bool isRequestSucsess = false;

    public BannerInfo(String networkKey)
	{
		networkInfo = Content.GetNetwork(networkKey);
	}

	public int RequestLimit
	{
		get 
		{
			// Integer division: a weight of 75 gives 7. A missing network gives 5.
			if (networkInfo != null)
				return networkInfo.weight / 10;
			return 5;
		}
	}
}
