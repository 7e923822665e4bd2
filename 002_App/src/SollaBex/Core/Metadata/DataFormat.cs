/*
 * Describes how a raw value is encoded: its width and byte order (Type), its sign, and a linear
 * scaling of Factor and Offset. From these it derives the byte count and the scaled value range.
 * ChangeHiLo switches only the byte order and keeps the width.
 */
using System;

namespace SollaBex.Core.Metadata
{

	public class DataFormat
	{
		private DataType bom;

		private bool bon;

		private byte boo;

		private double bop;

		private double boq;

		private bool bor;

		public DataType Type
		{
			get
			{
				return this.bom;
			}
			set
			{
				this.bom = value;
			}
		}

		public bool Signed
		{
			get
			{
				return this.bon;
			}
			set
			{
				this.bon = value;
			}
		}

		public byte Precision
		{
			get
			{
				return this.boo;
			}
			set
			{
				this.boo = value;
			}
		}

		public double Factor
		{
			get
			{
				return this.bop;
			}
			set
			{
				this.bop = value;
			}
		}

		public double Offset
		{
			get
			{
				return this.boq;
			}
			set
			{
				this.boq = value;
			}
		}

		public bool Reciprocal
		{
			get
			{
				return this.bor;
			}
			set
			{
				this.bor = value;
			}
		}

		public int NumBytes
		{
			get
			{
				// Byte gives 1 and both short orders give 2; int, float and any other type fall
				// through to 4.
				switch (this.Type)
				{
					case DataType.Byte:
					{
						return 1;
					}
					case DataType.ShortLH:
					case DataType.ShortHL:
					{
						return 2;
					}
				}
				return 4;
			}
		}

		public double Maximum
		{
			get
			{
				// Starts from the unsigned raw maximum for the width, with 20000 as the fallback
				// for other types. For signed formats it uses half of that plus one, then applies
				// Factor and Offset. For example, a signed short with Factor 0.1 gives (65535 / 2
				// + 1) * 0.1 = 3276.85.
				double num;
				switch (this.Type)
				{
					case DataType.Byte:
					{
						num = 255;
						break;
					}
					case DataType.ShortLH:
					case DataType.ShortHL:
					{
						num = 65535;
						break;
					}
					case DataType.IntLH:
					case DataType.IntHL:
					{
						num = 4294836225;
						break;
					}
					default:
					{
						num = 20000;
						break;
					}
				}
				if (this.Signed)
				{
					num = num / 2 + 1;
				}
				return num * this.Factor + this.Offset;
			}
		}

		public double Minimum
		{
			get
			{
				// Unsigned formats return Offset alone, with no Factor applied. Signed ones use
				// minus half the raw maximum, scaled by Factor, then add Offset. For example, a
				// signed Byte with Factor 1 and Offset 0 gives -127.5.
				double num = 0;
				if (this.Signed)
				{
					switch (this.Type)
					{
						case DataType.Byte:
						{
							num = -255;
							break;
						}
						case DataType.ShortLH:
						case DataType.ShortHL:
						{
							num = -65535;
							break;
						}
						case DataType.IntLH:
						case DataType.IntHL:
						{
							num = -4294836225;
							break;
						}
						default:
						{
							num = -20000;
							break;
						}
					}
					num = num / 2;
					num = num * this.Factor;
				}
				return num + this.Offset;
			}
		}

		/// <summary>
		/// Defaults to an unsigned single byte with identity scaling.
		/// </summary>
		public DataFormat()
		{
			this.Type = DataType.Byte;
			this.Factor = 1;
			this.Reciprocal = false;
			this.Signed = false;
			this.Offset = 0;
			this.Precision = 0;
		}

		public DataFormat(SollaBex.Core.Metadata.DataFormat other)
		{
			this.Precision = other.Precision;
			this.Signed = other.Signed;
			this.Type = other.Type;
			this.Factor = other.Factor;
			this.Offset = other.Offset;
			this.Reciprocal = other.Reciprocal;
		}

		/// <summary>
		/// A true hilo selects the HL variant and false selects the LH variant of the same width.
		/// Byte and any type not listed are left unchanged.
		/// </summary>
		public void ChangeHiLo(bool hilo)
		{
			switch (this.Type)
			{
				case DataType.Byte:
				{
					return;
				}
				case DataType.ShortLH:
				{
					if (hilo)
					{
						this.Type = DataType.ShortHL;
					}
					return;
				}
				case DataType.ShortHL:
				{
					if (!hilo)
					{
						this.Type = DataType.ShortLH;
					}
					return;
				}
				case DataType.IntLH:
				{
					if (hilo)
					{
						this.Type = DataType.IntHL;
					}
					return;
				}
				case DataType.IntHL:
				{
					if (!hilo)
					{
						this.Type = DataType.IntLH;
					}
					return;
				}
				case DataType.FloatLH:
				{
					if (hilo)
					{
						this.Type = DataType.FloatHL;
					}
					return;
				}
				case DataType.FloatHL:
				{
					if (!hilo)
					{
						this.Type = DataType.FloatLH;
					}
					return;
				}
				default:
				{
					return;
				}
			}
		}
	}
}
