/*
 * Holds one conversion-data response from Appsflyer: either the raw payload or an error text.
 */
namespace MideRel.Appsflyer
{
    public class AppsflyerConversionData
    {
        public string RawConversionData;

        public string Error;

        /// <summary>
        /// Any non-null Error marks the response as failed, whatever RawConversionData holds.
        /// </summary>
        public bool IsError => Error != null;

        public override string ToString()
        {
            if (IsError)
            {
                return string.Format("[AppsflyerConversionData: Error={0}]", Error);
            }
            
            return string.Format("[AppsflyerConversionData: RawConversionData={0}]", RawConversionData);
        }

    }
}
