/*
 * Runtime counter for one foe. Each trigger increments currentCount. needCounter becomes true once
 * the Count option is set and the count reaches the threshold, so a threshold of 3 is met on the
 * third trigger. Clearing resets the count to zero.
 */
using UnityEngine;

public class FoeCounterData
{
	public FoeCounterConfig config {
		get;
		private set;
	}

	public int currentCount {
		get;
		private set;
	}

	public bool needCounter {
		get {
			if ((config.option & FoeCounterOption.Count) > 0 && currentCount >= config.count.count) {
				return true;
			}
			return false;
		}
	}

	public FoeCounterData (FoeCounterConfig config)
	{
		this.config = config;
	}

	public void triggerCounter ()
	{
		increaseCount ();
	}

	public void clearCounter ()
	{
		clearCount ();
	}

	public void increaseCount ()
	{
		currentCount++;
	}

	public void clearCount ()
	{
		currentCount = 0;
	}
}
