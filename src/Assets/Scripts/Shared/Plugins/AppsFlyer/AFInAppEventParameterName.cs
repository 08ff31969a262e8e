/// <summary>
/// Parameter name for AppFlyer events
/// </summary>
namespace Assets.Scripts.Shared.Plugins.AppsFlyer
{
	/// <summary>
	/// The private constructor limits instances to the static fields below. Each field pairs a
	/// number with the event or parameter name that is sent to AppsFlyer.
	/// </summary>
	public sealed class AFInAppEventParameterName 
	{
        private readonly string name;
        private readonly int value;
        private AFInAppEventParameterName(int value, string name)
        {
            this.name = name;
            this.value = value;
        }

        /// <summary>
        /// Lets an instance stand wherever a string is expected, such as the
        /// Dictionary&lt;string,string&gt; keys built in AppsFlyerHelper. Because it calls
        /// ToString, the operand must not be null.
        /// </summary>
        public static implicit operator string(AFInAppEventParameterName parameter)
        {
            return parameter.ToString();
        }

        public override string ToString()
        {
            return name;
        }

        /// <summary>
        /// Event names such as PURCHASE and LEVEL_ACHIEVED share this type with parameter keys, so
        /// either can be used as an event type or as a dictionary key.
        /// </summary>
        public static readonly AFInAppEventParameterName PURCHASE = new AFInAppEventParameterName(1, "af_purchase");
        public static readonly AFInAppEventParameterName CURRENCY = new AFInAppEventParameterName(2, "af_currency");
        public static readonly AFInAppEventParameterName REVENUE = new AFInAppEventParameterName(3, "af_revenue");
        public static readonly AFInAppEventParameterName QUANTITY = new AFInAppEventParameterName(4, "af_quantity");

        public static readonly AFInAppEventParameterName LEVEL_ACHIEVED = new AFInAppEventParameterName(5, "af_level_achieved");
        public static readonly AFInAppEventParameterName LEVEL = new AFInAppEventParameterName(6, "af_level");
        public static readonly AFInAppEventParameterName SCORE = new AFInAppEventParameterName(7, "af_score");
	}
}
