/*
 * Static JSON entry point that hands parsing straight to JSONNode.Parse.
 */
using System;using System.Text.RegularExpressions;
using System.Text;using System.Globalization;namespace UTNotifications{public static class JSON {public static JSONNode Parse(string aJSON) {
return JSONNode.Parse(aJSON);}}}
