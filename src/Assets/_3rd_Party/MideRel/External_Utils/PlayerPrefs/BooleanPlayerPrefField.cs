using Assets.Scripts.Utils;

namespace Assets._3rd_Party.MideRel.External_Utils.PlayerPrefs
{
	/// <summary>
	/// Representation of a boolean field that saves in Unity's PlayerPrefs.
	/// Any changes made to this object will be automatically applied in PlayerPrefs.
	/// </summary>
	public class BooleanPlayerPrefField : BasePlayerPrefField<bool>
	{
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		protected bool Equals(BooleanPlayerPrefField other)
		{
			// The cast to object makes this a reference comparison and avoids the bool ==
			// operator.
			return this == (object)other;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			if (obj.GetType() != GetType())
			{
				return false;
			}

			return Equals((BooleanPlayerPrefField)obj);
		}

		protected override bool GetPlayerPrefData()
		{
			return PlayerPrefUtil.GetBoolean(PlayerPrefKey, DefaultValue);
		}

		protected override void SetPlayerPrefData(bool value)
		{
			PlayerPrefUtil.SetBoolean(PlayerPrefKey, value);
		}

		/// <param name="playerPrefKey">Specified a field's key in PlayerPrefs.</param>
		/// <param name="defaultValue">If a field isn't saved in a player's PlayerPrefs yet, it will return this value.</param>
		public BooleanPlayerPrefField(string playerPrefKey, bool defaultValue = false) :
			base(playerPrefKey, defaultValue)
		{
		}

		/// <summary>
		/// Operators true and false let a field be used directly in if conditions and with
		/// &amp;&amp; and ||.
		/// </summary>
		public static bool operator true(BooleanPlayerPrefField b)
		{
			return b.Value;
		}

		public static bool operator false(BooleanPlayerPrefField b)
		{
			return !b.Value;
		}

		public static explicit operator bool(BooleanPlayerPrefField b)
		{
			return b.Value;
		}

		public static bool operator !(BooleanPlayerPrefField b)
		{
			return !b.Value;
		}

		public static bool operator ==(BooleanPlayerPrefField b1, bool b2)
		{
			// A null field never equals any bool, neither true nor false.
			if ((object)b1 == null)
			{
				return false;
			}

			return b1.Value == b2;
		}

		public static bool operator !=(BooleanPlayerPrefField b1, bool b2)
		{
			return !(b1 == b2);
		}
	}
}
