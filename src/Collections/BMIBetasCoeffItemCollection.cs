/*
 * Stores coefficient items in a Hashtable keyed by each item's name. Callers fill it with Add and
 * then read items back by a class string through GetValuesForObesityClass. The string constants
 * name weight classes that such lookups can use.
 */
using System.Collections;
using Galmedor.HeartScore.Framework.Entities;
	
namespace Galmedor.HeartScore.Framework.Collections
	{
		public class BMIBetasCoeffItemCollection 
		{
			public enum EnumObesityClass
			{
				LabelBMINormalweight,
				LabelBMIBitOverweight,
				LabelBMIConsiderablyOverweight,
				LabelBMIMarkedlyOverweight,
				LabelBMIObese3
			}


			public const string UnderweightFemale	= "UnderweightFemale";
			public const string UnderweightMale		= "UnderweightMale";
			public const string NormalweightFemale	= "NormalweightFemale";
			public const string NormalweightMale	= "NormalweightMale";
			public const string OverweightFemale	= "OverweightFemale";
			public const string OverweightMale		= "OverweightMale";
			public const string Obese1Female		= "Obese1Female";
			public const string Obese1Male			= "Obese1Male";
			public const string Obese2Female		= "Obese2Female";
			public const string Obese2Male			= "Obese2Male";
			public const string Obese3Female		= "Obese3Female";
			public const string Obese3Male			= "Obese3Male";


			private Hashtable items;
			
			public BMIBetasCoeffItemCollection()
			{
				items = new Hashtable ();
			}

			// alimentation de l'objet

			// ajoute une bmiItem dans la hashTable
			public void Add(BMIBetasCoeffItem bmiItem)
			{
				// Hashtable.Add throws if an item with the same name is already stored, and also
				// if the name is null.
				items.Add (bmiItem.name, bmiItem);
			}

			public BMIBetasCoeffItem GetValuesForObesityClass (string ObesityClass)
			{
				//return itemValue based on name
				if (items.ContainsKey (ObesityClass) == true)
				{
					return (BMIBetasCoeffItem)items[ObesityClass];
				}
				else
				{
					// An unknown name does not fail: it gets a new item carrying that name and
					// zeros for the other four arguments, and that item is not added to the table.
					return new BMIBetasCoeffItem (ObesityClass, 0, 0,0,0);
				}
			}



			}

		}
