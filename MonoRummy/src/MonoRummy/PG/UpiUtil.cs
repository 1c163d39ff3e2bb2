/*
 * Accepts lowercase addresses such as "ab@bank": two or more name characters starting with a
 * letter or digit, then "@", then a handle without dots.
 */
using MonoRummy.PG.mobikwik;
using System.Text.RegularExpressions;
using MvvmCross.Platform;
namespace MonoRummy.PG
{
    public class UpiUtil
    {
	public static bool ValidateVpa(string input) {
		string upiePattern = "^[a-z0-9][-a-z0-9._]+@([-a-z0-9]+)$";
           
		Group matcher = System.Text.RegularExpressions.Regex.Match(input, upiePattern);
		if (!matcher.Success) {
			return false;
		}
		return true;
	}

     
        
    }
}
