/*
 * Analytics event named Tutorial_End that adds WhenUserFinished under that same key to the base
 * event's data.
 */
using System.Collections.Generic;
public class AnalyticsEventTutorialEnd : AnalyticsEventBase {
	//when user finish tutorial
	public string WhenUserFinished;
	public override string EventName {
		get { return "Tutorial_End"; }
	}
	public override Dictionary<string, object> Data {
		get {
			var data = base.Data;
			data.Add ("Tutorial_End", WhenUserFinished);
			return data;
		}
	}
}
