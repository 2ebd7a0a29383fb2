using System;
using System.Data.OleDb;
using System.Collections;
using System.Text;

namespace TSpecWIN.Data
{
    /// <summary>
    /// Ole Utilities for creating reuseable sql statements
    /// </summary>
    public class AddInUtils {
        /// <summary>
        /// Constructor Utils
        /// </summary>
        public AddInUtils()
        {
        }

        /// <summary>
        /// Build a comma delimited string for use 
        /// in a Ole SQL WHere IN clause. 
        /// Example: (1,2,3) 
        /// </summary>
        /// <returns>The list in parentheses, or null when the list is empty</returns>
        /// <param name="list">ArrayList containing list of items</param>
        public static string BuildWhereList(ArrayList list) {

            StringBuilder sql = new StringBuilder();

            if (list.Count > 0) {
                sql.Append("(");
                // Items are written with their ToString() form and no quotes, so this suits
                // numeric keys only. A list of 1, 2, 3 gives "(1,2,3) " with a trailing space,
                // which keeps the next appended SQL word separate.
                sql.AppendFormat("{0}", list[0]);
                for (int i = 1; i < list.Count; i++) {
                    sql.AppendFormat(",{0}", list[i]);
                }
                sql.Append(") ");
                return sql.ToString();
            }

            // An empty list returns null, not "()". Callers must check for null before building
            // "IN" from it, because appending null to a string yields nothing and leaves a
            // dangling IN.
            return null;
        }

        /// <summary>
        /// Build a comma delimited string for use 
        /// in a OLE SQL WHere IN clause. 
        /// Each item is quoted as text.
        /// Example: ('Hello','Bye','World') 
        /// </summary>
        /// <returns>The quoted list in parentheses, or null when the list is empty</returns>
        /// <param name="list">ArrayList containing list of string items</param>
        public static string BuildWhereListText(ArrayList list) {

            StringBuilder sql = new StringBuilder();

            if (list.Count > 0) {
                sql.Append("(");
                // Each item is escaped before quoting, so a value of O'Brien becomes 'O''Brien'
                // and cannot end the literal early.
                sql.AppendFormat("'{0}'", EscapeText(list[0]));
                for (int i = 1; i < list.Count; i++) {
                    sql.AppendFormat(",'{0}'", EscapeText(list[i]));
                }
                sql.Append(") ");
                return sql.ToString();
            }

            return null;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal
        /// </summary>
        /// <param name="value">Value to escape</param>
        /// <returns>Escaped text, empty for null</returns>
        internal static string EscapeText(object value) {
            // A null item becomes an empty quoted literal rather than the text "null".
            return value == null ? "" : value.ToString().Replace("'", "''");
        }


        /// <summary>
        /// Translate samplle type codes to user friendly names
        /// </summary>
        /// <param name="smptype">Sample type abbreviation</param>
        /// <returns>string sample type name</returns>
        public static string TranslateSampleType(string smptype) {
            string sampleType = "";
            switch (smptype) {
                case ("Std"):
                    sampleType = "Standard";
                    break;
                case ("Cal"):
                    sampleType = "Calib Standard";
                    break;
                case ("QC"):
                    sampleType = "QC";
                    break;
                case ("RQC"):
                    sampleType = "Recovery";
                    break;
                case ("Blank"):
                    sampleType = "Blank";
                    break;
                case ("Unk"):
                    sampleType = "Unknown";
                    break;
                // Codes with no mapping are returned unchanged, so a code that is already a
                // display name, or an unknown one, passes through as is.
                default:
                    sampleType = smptype;
                    break;
            }
            return sampleType;
        }

        /// <summary>
        /// Translate sample type name to code
        /// </summary>
        /// <param name="sampleType">User friendly sample type name</param>
        /// <returns>sample type code</returns>
        public static string TranslateSmptyp(string sampleType){
            string smptyp = "";
            switch (sampleType) {
                case ("Standard"):
                    smptyp = "Std";
                    break;
                case ("Calib Standard"):
                    smptyp = "Cal";
                    break;
                case ("QC"):
                    smptyp = "QC";
                    break;
                case ("Recovery"):
                    smptyp = "RQC";
                    break;
                case ("Blank"):
                    smptyp = "Blank";
                    break;
                case ("Unknown"):
                    smptyp = "Unk";
                    break;
                // This mapping must stay the exact inverse of TranslateSampleType. The browser
                // filter converts display names back to codes with it, so a name missing here
                // would be compared against SAMPLETYPE as raw text and match nothing.
                default:
                    smptyp = sampleType;
                    break;
            }
            return smptyp;
        }
    }
}
