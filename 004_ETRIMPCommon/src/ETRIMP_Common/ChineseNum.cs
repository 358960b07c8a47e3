/*
 * Turns a numeric string, or a double amount of money, into Chinese number text, building every
 * character and unit from fixed strings fetched by integer id through GetResourceString. The
 * static entry points each create a fresh instance, which runs the bootstrap call, and then call
 * one private converter. TransforNum splits off the sign and the separator (id 656), sends the
 * integer part through TransIntNum and its four-digit blocks in Trans4Num, and sends the fraction
 * digit by digit through GetUpChar. InitCapsMoney formats the double, walks its digits in
 * TransMoneyNum, then rewrites the result with a fixed chain of string replacements.
 */
using System;

namespace ETRIMP_Common
{
	/// <summary>
	/// 中文数字转换类
	/// </summary>
	public class ChineseNum
	{
		public ChineseNum()
		{
			AppBootstrap.Bootstrapper.Initialize();
		}

		/// <summary>
		/// 转换数字为中文数字
		/// </summary>
		/// <param name="p_num">转换的数字</param>
		public static string GetChineseNum(string p_num)
		{
			// A new instance per call means AppBootstrap.Bootstrapper.Initialize runs on every
			// conversion.
			ChineseNum f=new ChineseNum();
			return f.TransforNum(p_num);
		}
		/// <summary>
		/// 转换money为大写
		/// </summary>
		public static string GetUpperMoney(double p_Money)
		{
			ChineseNum f=new ChineseNum();
			return f.InitCapsMoney(p_Money);
		}
		/// <summary>
		/// 从字符串表中取字符串
		/// </summary>
		private static string GetResourceString(int p_Id)
		{
			return ResourceStrings.StringTable.Get(p_Id);
		}
		/// <summary>
		/// 实际转换过程
		/// </summary>
		private string TransforNum(string num)
		{
			string resStr;
			int index;
			if(num.Length==0)
			{
				return "";
			}
			resStr="";
			//负数
			if(num[0]=='-')
			{
				// A leading '-' becomes the id-650 prefix and is removed, so the input must have
				// at least one character after it or num[0] below throws.
				resStr=GetResourceString(650);
				num=num.Remove(0,1);
			}
			//以小数点开头的补上整数部分
			if(num[0].ToString()==GetResourceString(656))
			{
				// Adding the id-662 string in front keeps the integer part non-empty, so
				// TransIntNum never gets an empty block.
				num=GetResourceString(662)+num;
			}
			//以小数点结尾的去掉小数点
			if(num[num.Length-1].ToString()==GetResourceString(656))
			{
				num=num.Remove(num.Length-1,1);
			}
			index=num.IndexOf(GetResourceString(656));
			if(index<=-1)
			{
				resStr+=TransIntNum(num);
			}
			else
			{
				// Only the first separator splits the number; the fraction keeps any later
				// characters and passes them to GetUpChar.
				resStr+=TransIntNum(num.Substring(0,index))+GetResourceString(668)+TransDecimalNum(num.Substring(index+1));
			}
			return resStr;
		}
		/// <summary>
		/// 转换整数部分
		/// </summary>
		private string TransIntNum(string num)
		{
			string resStr;
			string sec;
			int index;
			int len=num.Length;
			// Groups the digits from the right in blocks of four: up to 4 digits are one block, 5
			// to 8 add an id-624 unit, and 9 to 12 add an id-636 unit as well. More than 12 digits
			// give Trans4Num a block longer than four, and its unit index then goes past 3 and
			// throws.
			if(len>4)
			{
				if(len>8)
				{
					resStr=Trans4Num(num.Substring(0,len-8))+GetResourceString(636);
					sec=Trans4Num(num.Substring(len-8,4));
					// A lower block whose text contains the id-602 unit has a non-zero leading
					// digit and is appended as is; any other non-empty block gets the id-630
					// string in front of it.
					if(sec.IndexOf(GetResourceString(602))!=-1 || sec=="")
					{
						resStr+=sec;
					}
					else
					{
						resStr+=GetResourceString(630)+sec;
					}
					resStr+=GetResourceString(624);
				}
				else
				{
					resStr=Trans4Num(num.Substring(0,len-4))+GetResourceString(624);
				}
				sec=Trans4Num(num.Substring(len-4,4));
				if(sec.IndexOf(GetResourceString(602))!=-1 || sec=="")
				{
					resStr+=sec;
				}
				else
				{
					resStr+=GetResourceString(630)+sec;
				}
			}
			else
			{
				resStr=Trans4Num(num);
			}
			// The cleanup removes the character right after the start of the first id-642 match,
			// then keeps deleting the first character of each id-608 match until none remain.
			index=resStr.IndexOf(GetResourceString(642));
			if(index!=-1)
			{
				resStr=resStr.Remove(index+1,1);
			}
			//将多余的“零”拿掉
			while((index=resStr.IndexOf(GetResourceString(608)))!=-1)
			{
				resStr=resStr.Remove(index,1);
			}
			//结尾不能为零
			if(resStr[resStr.Length-1]=='零' && resStr.Length>1)
			{
				// resStr[resStr.Length-1] is read before the length test, so an empty result
				// throws here instead of being returned.
				resStr=resStr.Remove(resStr.Length-1,1);
			}
			return resStr;
		}
		/// <summary>
		/// 转换小数部分，每一位直接转换
		/// </summary>
		private string TransDecimalNum(string num)
		{
			string resStr="";
			// Decimal digits get no units; for example "05" gives GetUpChar('0') followed by
			// GetUpChar('5').
			for(int i=0;i<num.Length;i++)
			{
				resStr+=GetUpChar(num[i]);
			}
			return resStr;
		}
		/// <summary>
		/// 转换一个4位数中文
		/// </summary>
		private string Trans4Num(string num)
		{
			string[] addEach;
			string resStr="";
			int index;

			// Entry k holds the unit for a digit k places from the right. For example, "1204"
			// builds GetUpChar('1')+id602+GetUpChar('2')+id596+GetUpChar('0')+GetUpChar('4'),
			// because a zero gets no unit.
			addEach=new string[4];
			addEach[0]="";
			addEach[1]=GetResourceString(590);
			addEach[2]=GetResourceString(596);
			addEach[3]=GetResourceString(602);
			//将每一位都进行中文拼装，不为零的带上单位
			for(index=num.Length-1;index>=0;index--)
			{
				if(num[index]!='0')
				{
					resStr=GetUpChar(num[index])+addEach[num.Length-1-index]+resStr;
				}
				else
				{
					resStr=GetUpChar(num[index])+resStr;
				}
			}
			//将多余的“零”拿掉
			while((index=resStr.IndexOf(GetResourceString(608)))!=-1)
			{
				resStr=resStr.Remove(index,1);
			}
			//结尾不能为零
			if(resStr[resStr.Length-1]=='零' && resStr.Length>1)
			{
				resStr=resStr.Remove(resStr.Length-1,1);
			}
			if(resStr.Length>=2 && resStr.Substring(0,2)==GetResourceString(616))
			{
				// When the block starts with the id-616 pair, only its first character is dropped.
				resStr=resStr.Remove(0,1);
			}
			return resStr;
		}

		/// <summary>
		/// 得到单个字符的大写
		/// </summary>
		private char GetUpChar(char p_Chr)
		{
			string sUpper=GetResourceString(542);
			string sDigits=GetResourceString(566);
			// The digit's position in the id-566 string picks the character at the same position
			// in the id-542 string. A character missing from id-566 gives index -1, and the
			// indexer throws.
			return sUpper[sDigits.IndexOf(p_Chr)];
		}
		
		/// <summary>
		/// 转换金额为大写
		/// </summary>
		private string InitCapsMoney(double p_Money)
		{
			string strResult;
			int index;
			if(p_Money==0)
			{
				// Zero returns an empty string instead of any zero text.
				return "";
			}
			// The id-674 format string sets the digit layout, and the separator is then removed so
			// that only digits are passed on.
			strResult=p_Money.ToString(GetResourceString(674));
			index=strResult.IndexOf(GetResourceString(656));
			if(index>0)
			{
				strResult=strResult.Replace(GetResourceString(656),"");
			}
			if(strResult.Substring(0,1)==GetResourceString(662))
			{
				strResult=strResult.Remove(0,1);
			}
			// The sign is added only after conversion, and an empty conversion returns "" with no
			// sign.
			strResult=TransMoneyNum(strResult);
			if(strResult.Length==0)
			{
				return "";
			}
			if(p_Money<0)
			{
				strResult=GetResourceString(650)+strResult;
			}
			// The replacements run in order, each one working on the output of the ones before it,
			// so reordering them changes the result.
			strResult=strResult.Replace(GetResourceString(662),GetResourceString(630));
			strResult=strResult.Replace(GetResourceString(688),GetResourceString(694));
			strResult=strResult.Replace(GetResourceString(700),GetResourceString(706));
			strResult=strResult.Replace(GetResourceString(712),GetResourceString(718));
			strResult=strResult.Replace(GetResourceString(724),GetResourceString(730));
			strResult=strResult.Replace(GetResourceString(736),GetResourceString(742));
			strResult=strResult.Replace(GetResourceString(748),GetResourceString(754));
			strResult=strResult.Replace(GetResourceString(760),GetResourceString(766));
			strResult=strResult.Replace(GetResourceString(772),GetResourceString(778));
			strResult=strResult.Replace(GetResourceString(784),GetResourceString(790));
			strResult=strResult.Replace(GetResourceString(796),GetResourceString(636));
			strResult=strResult.Replace(GetResourceString(802),GetResourceString(624));
			strResult=strResult.Replace(GetResourceString(808),GetResourceString(814));
			strResult=strResult.Replace(GetResourceString(820),GetResourceString(826));
			strResult=strResult.Replace(GetResourceString(832),GetResourceString(838));
			strResult=strResult.Replace(GetResourceString(844),GetResourceString(850));
			strResult=strResult.Replace(GetResourceString(856),GetResourceString(862));
			strResult=strResult.Replace(GetResourceString(868),GetResourceString(874));
			// The id-880 ending is added unless the text already ends in the id-874 string.
			if(strResult.Substring(strResult.Length-1,1)!=GetResourceString(874))
			{
				strResult+=GetResourceString(880);
			}
			return strResult;
		}

		/// <summary>
		/// 将金额数字串逐位拼装单位
		/// </summary>
		private string TransMoneyNum(string p_Init)
		{
			string[] addEach=new string[4];
			string strResult="";
			bool bZero=false;
			string sChr;
			string sLast;
			int iPos;
			addEach[0]="";
			addEach[1]=GetResourceString(832);
			addEach[2]=GetResourceString(820);
			addEach[3]=GetResourceString(808);
			for(int i=1;i<=p_Init.Length;i++)
			{
				// iPos counts the digits to the right of the current one. Digits with iPos above 1
				// take units from addEach in a cycle of four starting at iPos 2. The last two
				// digits get the id-856 and id-868 markers.
				iPos=p_Init.Length-i;
				sChr=p_Init.Substring(i-1,1);
				if(sChr!=GetResourceString(662) && iPos>1)
				{
					strResult+=sChr+addEach[(iPos-2)%4];
				}
				//连续的零只保留一个
				if(sChr==GetResourceString(662) && !bZero)
				{
					// bZero lets only the first zero of a run be written; any non-zero digit
					// resets it.
					strResult+=GetResourceString(662);
					bZero=true;
				}
				// At iPos 14, 10, 6 and 2 a group marker is appended, or a pending trailing zero
				// is replaced by that group's zero form.
				if(iPos==14)
				{
					if(strResult.Substring(strResult.Length-1)==GetResourceString(662))
					{
						strResult=strResult.Substring(0,strResult.Length-1)+GetResourceString(886);
					}
					else
					{
						strResult+=GetResourceString(802);
					}
				}
				if(iPos==2)
				{
					if(strResult.Substring(strResult.Length-1,1)==GetResourceString(662))
					{
						strResult=strResult.Substring(0,strResult.Length-1)+GetResourceString(894);
					}
					else
					{
						strResult+=GetResourceString(844);
					}
				}
				if(iPos==6)
				{
					// An all-zero group, which leaves the id-902 pair at the end after iPos 10,
					// gets no second marker at iPos 6.
					if(strResult.Length<=2 || strResult.Substring(strResult.Length-2)!=GetResourceString(902))
					{
						if(strResult.Substring(strResult.Length-1)==GetResourceString(662))
						{
							strResult=strResult.Substring(0,strResult.Length-1)+GetResourceString(886);
						}
						else
						{
							strResult+=GetResourceString(802);
						}
					}
				}
				if(iPos==10)
				{
					if(strResult.Substring(strResult.Length-1)==GetResourceString(662))
					{
						strResult=strResult.Substring(0,strResult.Length-1)+GetResourceString(902);
					}
					else
					{
						strResult+=GetResourceString(796);
					}
				}
				if(iPos==0 && sChr!=GetResourceString(662))
				{
					strResult+=sChr+GetResourceString(868);
				}
				if(iPos==1 && sChr!=GetResourceString(662))
				{
					strResult+=sChr+GetResourceString(856);
				}
				if(sChr!=GetResourceString(662))
				{
					bZero=false;
				}
			}
			// A leading id-688 followed by the addEach[1] unit loses its first character.
			if(strResult.Substring(0,1)==GetResourceString(688) && strResult.Substring(1,1)==addEach[1])
			{
				strResult=strResult.Substring(1);
			}
			if(strResult.Substring(strResult.Length-1,1)==GetResourceString(662))
			{
				strResult=strResult.Substring(0,strResult.Length-1);
			}
			if(strResult.Length==0)
			{
				return strResult;
			}
			if(strResult.Substring(0,1)==GetResourceString(662))
			{
				strResult=strResult.Substring(1);
			}
			sLast=strResult.Substring(strResult.Length-1,1);
			// A result that ends in a unit or group marker gets the id-844 marker appended.
			if(sLast==GetResourceString(796) || sLast==GetResourceString(802) || sLast==GetResourceString(808) || sLast==GetResourceString(820) || sLast==GetResourceString(832))
			{
				strResult+=GetResourceString(844);
			}
			return strResult;
		}
	}
}
