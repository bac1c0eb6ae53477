/*
 * Plain data holder pairing an ltid string with a coin change amount.
 */
using System;

namespace SponsorPay
{
	public class DeltaOfCoins
	{
		
		public DeltaOfCoins ()
		{
			
		}
		
		public String ltid {
			get;
			set;
		}
		
		public double deltaOfCoins {
			get;
			set;
		}
	}
}
