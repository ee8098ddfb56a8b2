/*
 * Holds one state's SUTA figures as a grid row, with formatted string properties for display
 * beside the raw decimals. Equality, hashing and ordering use only SutaState, and the + operator
 * merges two entries by summing their wages.
 */
using System;

namespace Syvetix
{
	public class SutaInfo : IComparable<SutaInfo>
	{
		#region Constructors

		public SutaInfo ( )
		{
		}

		public SutaInfo ( string sutaState, string sutaID, decimal wageBase, decimal sutaWages, decimal taxableWages, long sutaIdRecId )
		{
			SutaIdRecId = sutaIdRecId;
			this.sutaState = sutaState;
			this.sutaID = sutaID;
			this.wageBase = wageBase;
			this.sutaWages = sutaWages;
			this.taxableWages = taxableWages;
		}

		#endregion

		#region Member Variables

		/// <summary>
		/// Private and read through GetSutaRecId, so grid binding, which works on public
		/// properties, does not turn it into a column.
		/// </summary>
		long
			SutaIdRecId;

		string
			sutaState;

		string
			sutaID;

		decimal
			wageBase;

		decimal
			sutaWages;

		decimal
			taxableWages;

		#endregion

		public long GetSutaRecId ( )
		{
			return SutaIdRecId;
		}

		#region Public Properties

		public string SutaState
		{
			get { return sutaState; }
			set { sutaState = value; }
		}

		public string SutaID
		{
			get { return sutaID; }
			set { sutaID = value; }
		}

		public decimal WageBase
		{
			get { return wageBase; }
			set { wageBase = value; }
		}

		public decimal SutaWages
		{
			get { return sutaWages; }
			set { sutaWages = value; }
		}

		public decimal TaxableWages
		{
			get { return taxableWages; }
			set { taxableWages = value; }
		}

		public string SutaWagesString
		{
			get { return sutaWages.ToString ( "C" ); }
		}

		public string TaxableWagesString
		{
			get { return taxableWages.ToString ( "C" ); }
		}

		public string WageBaseString
		{
			get { return wageBase.ToString ( "C" ); }
		}

		#endregion

		#region Overrides

		public override string ToString ( )
		{
			return sutaState;
		}

		/// <summary>
		/// Two entries for the same state are equal whatever their IDs or amounts.
		/// </summary>
		public override bool Equals ( object obj )
		{
			return ( obj is SutaInfo ) && ( (SutaInfo)obj ).SutaState == SutaState;
		}

		#endregion

		/// <summary>
		/// Keeps the ID and wage base from si1 and sums the wages: 1000 and 500 in SutaWages give
		/// 1500. The record id is not carried over and stays 0.
		/// </summary>
		public static SutaInfo operator + ( SutaInfo si1, SutaInfo si2 )
		{
			var newsi = new SutaInfo ();
			newsi.SutaState = si1.SutaState;
			newsi.SutaID = si1.SutaID;
			newsi.WageBase = si1.WageBase;
			newsi.SutaWages = si1.SutaWages + si2.SutaWages;
			newsi.TaxableWages = si1.TaxableWages + si2.TaxableWages;
			return newsi;
		}

		public override int GetHashCode ( )
		{
			// Consistent with Equals, since both depend only on SutaState; a null state throws
			// here.
			return ToString ().GetHashCode ();
		}

		public int CompareTo ( SutaInfo other )
		{
			return SutaState.CompareTo ( other.SutaState );
		}
	}
}
