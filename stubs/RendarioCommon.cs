// Stand-in for the maker's common library (Rendario.Common's quantities, types and metadata),
// which can't be had here: only the members that src/ calls, written from those calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using Rendario.Common.Metadata.Interfaces.Quantified;
using Rendario.Common.Quantities;
using Rendario.Common.Types;

namespace Rendario.Common.Quantities
{
    /// <summary>
    /// A unit: its symbol and the quantity type measured in it.
    /// </summary>
    public sealed class Unit
    {
        public Unit(string symbol, Type quantityType)
        {
            this.Symbol = symbol;
            this.QuantityType = quantityType;
        }

        public string Symbol { get; }

        public Type QuantityType { get; }
    }

    /// <summary>
    /// A value held in the base unit of its quantity.
    /// </summary>
    public abstract class Quantity
    {
        protected Quantity(double value, Unit unit)
        {
            this.Value = value;
            this.Unit = unit;
        }

        public double Value { get; }

        public Unit Unit { get; }

        public static bool operator <(Quantity left, Quantity right)
        {
            return left.Value < right.Value;
        }

        public static bool operator >(Quantity left, Quantity right)
        {
            return left.Value > right.Value;
        }

        public override string ToString()
        {
            return this.Value.ToString(CultureInfo.InvariantCulture) + " " + this.Unit.Symbol;
        }
    }

    /// <summary>
    /// Decimal prefixes; each value is its power of ten.
    /// </summary>
    public enum SIPrefix
    {
        Micro = -6
    }

    /// <summary>
    /// A length in metres.
    /// </summary>
    public class Length : Quantity
    {
        public static readonly Unit Metre = new Unit("m", typeof(Length));

        public Length() : this(0) { }

        public Length(double value) : base(value, Metre) { }

        public static Length operator /(Length length, double divisor)
        {
            return new Length(length.Value / divisor);
        }

        public static Length operator *(Length length, double factor)
        {
            return new Length(length.Value * factor);
        }
    }

    /// <summary>
    /// A time in seconds.
    /// </summary>
    public class Time : Quantity
    {
        public static readonly Unit Second = new Unit("s", typeof(Time));

        public Time() : this(0) { }

        public Time(double value) : base(value, Second) { }

        public Time(double value, SIPrefix prefix) : this(value * Math.Pow(10, (int)prefix)) { }
    }

    /// <summary>
    /// A voltage in volts.
    /// </summary>
    public class Voltage : Quantity
    {
        public static readonly Unit Volt = new Unit("V", typeof(Voltage));

        public Voltage() : this(0) { }

        public Voltage(double value) : base(value, Volt) { }
    }

    /// <summary>
    /// An angle in radians.
    /// </summary>
    public class Angle : Quantity
    {
        public static readonly Unit Radian = new Unit("rad", typeof(Angle));

        public Angle() : this(0) { }

        public Angle(double value) : base(value, Radian) { }
    }

    /// <summary>
    /// A dimensionless ratio.
    /// </summary>
    public class Ratio : Quantity
    {
        public static readonly Unit One = new Unit("", typeof(Ratio));

        public Ratio() : this(0) { }

        public Ratio(double value) : base(value, One) { }

        public static explicit operator Ratio(double value)
        {
            return new Ratio(value);
        }
    }

    /// <summary>
    /// A signed ratio, from -1 to 1.
    /// </summary>
    public class RatioPlusMinus : Quantity
    {
        public static readonly Unit One = new Unit("", typeof(RatioPlusMinus));

        public RatioPlusMinus() : this(0) { }

        public RatioPlusMinus(double value) : base(value, One) { }
    }

    /// <summary>
    /// A pair of values.
    /// </summary>
    public class Point<T>
    {
        public Point(T x, T y)
        {
            this.X = x;
            this.Y = y;
        }

        public T X { get; }

        public T Y { get; }
    }

    /// <summary>
    /// A pair of signed ratios.
    /// </summary>
    public class PointRatioPlusMinus : Point<RatioPlusMinus>
    {
        public PointRatioPlusMinus(RatioPlusMinus x, RatioPlusMinus y) : base(x, y) { }
    }

    /// <summary>
    /// A lower and an upper limit.
    /// </summary>
    public class Limits<T>
    {
        public Limits(T min, T max)
        {
            this.Min = min;
            this.Max = max;
        }

        public T Min { get; }

        public T Max { get; }
    }
}

namespace Rendario.Common.Quantities.DimensionDescriptors
{
    /// <summary>
    /// Creates quantities from a unit and a value.
    /// </summary>
    public static class QuantityDimensionCache
    {
        /// <summary>
        /// A new quantity of the unit's own type holding the value.
        /// </summary>
        public static Quantity QuantityFrom(Unit unit, double value)
        {
            return (Quantity)Activator.CreateInstance(unit.QuantityType, value);
        }
    }
}

namespace Rendario.Common.Types
{
    /// <summary>
    /// The beams of a microscope.
    /// </summary>
    public enum BeamType
    {
        Electron,
        Ion,
        Infrared,
        All
    }

    /// <summary>
    /// A pair of unsigned integers.
    /// </summary>
    public class PointUInt
    {
        public PointUInt(uint x, uint y)
        {
            this.X = x;
            this.Y = y;
        }

        public uint X { get; }

        public uint Y { get; }
    }

    /// <summary>
    /// A rectangle in ratios of a whole.
    /// </summary>
    public class RectangleR
    {
        public RectangleR(Ratio left, Ratio top, Ratio width, Ratio height)
        {
            this.Left = left;
            this.Top = top;
            this.Width = width;
            this.Height = height;
        }

        public Ratio Left { get; }

        public Ratio Top { get; }

        public Ratio Width { get; }

        public Ratio Height { get; }
    }
}

namespace Rendario.Common.Metadata.Interfaces.Quantified
{
    /// <summary>
    /// The metadata of an image.
    /// </summary>
    public interface IMetadataQuantified
    {
    }
}

namespace Rendario.Common.Metadata
{
    public enum AcquisitionUnit
    {
        Tiff
    }

    public enum CompositionType
    {
        BW
    }

    /// <summary>
    /// The metadata of an image, in quantities.
    /// </summary>
    public class MetadataQuantified : IMetadataQuantified
    {
        public MetadataQuantified(CoreQuantified core)
        {
            this.Core = core;
            this.StageSettings = new StageSettingsQuantified();
        }

        public CoreQuantified Core { get; }

        public OpticsQuantified Optics { get; set; }

        public ScanSettingsQuantified ScanSettings { get; set; }

        public AcquisitionQuantified Acquisition { get; set; }

        public BinaryResultQuantified BinaryResult { get; set; }

        public StageSettingsQuantified StageSettings { get; set; }
    }

    /// <summary>
    /// Who made the metadata.
    /// </summary>
    public class CoreQuantified
    {
        public CoreQuantified(Guid id, string application, string version)
        {
            this.Id = id;
            this.Application = application;
            this.Version = version;
        }

        public Guid Id { get; }

        public string Application { get; }

        public string Version { get; }
    }

    /// <summary>
    /// The optics' settings.
    /// </summary>
    public class OpticsQuantified
    {
        public OpticsQuantified(Voltage highVoltage, Point<Length> beamShift, System.Windows.Point sourceTilt,
                                PointRatioPlusMinus stigmator, PointRatioPlusMinus lensAlignment, PointRatioPlusMinus gunAlignment)
        {
            this.HighVoltage = highVoltage;
            this.BeamShift = beamShift;
            this.SourceTilt = sourceTilt;
            this.Stigmator = stigmator;
            this.LensAlignment = lensAlignment;
            this.GunAlignment = gunAlignment;
        }

        public Voltage HighVoltage { get; }

        public Point<Length> BeamShift { get; }

        public System.Windows.Point SourceTilt { get; }

        public PointRatioPlusMinus Stigmator { get; }

        public PointRatioPlusMinus LensAlignment { get; }

        public PointRatioPlusMinus GunAlignment { get; }

        public Point<Length> ScanFieldOfView { get; set; }
    }

    /// <summary>
    /// The scan's settings.
    /// </summary>
    public class ScanSettingsQuantified
    {
        public ScanSettingsQuantified(System.Drawing.Size scanSize, Angle scanRotation)
        {
            this.ScanSize = scanSize;
            this.ScanRotation = scanRotation;
        }

        public System.Drawing.Size ScanSize { get; set; }

        public Angle ScanRotation { get; }

        public Time DwellTime { get; set; }

        public int LineInterlacing { get; set; }

        public int LineIntegrationCount { get; set; }
    }

    /// <summary>
    /// When and with which beam the image was taken.
    /// </summary>
    public class AcquisitionQuantified
    {
        public AcquisitionQuantified(DateTime acquisitionDate)
        {
            this.AcquisitionDate = acquisitionDate;
        }

        public DateTime AcquisitionDate { get; }

        public BeamType BeamType { get; set; }
    }

    /// <summary>
    /// The image file and its geometry.
    /// </summary>
    public class BinaryResultQuantified
    {
        public BinaryResultQuantified(AcquisitionUnit acquisitionUnit, CompositionType compositionType, string fileName)
        {
            this.AcquisitionUnit = acquisitionUnit;
            this.CompositionType = compositionType;
            this.FileName = fileName;
        }

        public AcquisitionUnit AcquisitionUnit { get; }

        public CompositionType CompositionType { get; }

        public string FileName { get; }

        public Point<Quantity> PixelSize { get; set; }

        public int FilterFrameCount { get; set; }

        public PointUInt ImageSize { get; set; }

        public RectangleR AcquisitionArea { get; set; }
    }

    /// <summary>
    /// The stage's settings.
    /// </summary>
    public class StageSettingsQuantified
    {
        public StagePositionQuantified StagePosition { get; set; }
    }

    /// <summary>
    /// A stage position: three lengths and three angles.
    /// </summary>
    public class StagePositionQuantified
    {
        public StagePositionQuantified(Length x, Length y, Length z, Angle r, Angle at, Angle bt)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
            this.R = r;
            this.AT = at;
            this.BT = bt;
        }

        public Length X { get; }

        public Length Y { get; }

        public Length Z { get; }

        public Angle R { get; }

        public Angle AT { get; }

        public Angle BT { get; }
    }

    /// <summary>
    /// One named value of a memento.
    /// </summary>
    public class MementoItem
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }

    /// <summary>
    /// The items of a memento, as XmlSerializer reads and writes them.
    /// </summary>
    public class MementoItemCollection : List<MementoItem>
    {
    }

    /// <summary>
    /// The saved state of a microscope, its items read and written by name.
    /// </summary>
    public class Memento
    {
        private readonly MementoItemCollection items;

        public Memento(MementoItemCollection items)
        {
            this.items = items;
        }

        /// <summary>
        /// The value of the named item, null when there is none; setting it adds the item when
        /// there is none.
        /// </summary>
        public string this[string name]
        {
            get
            {
                MementoItem item = this.items.Find(i => i.Name == name);
                return item == null ? null : item.Value;
            }
            set
            {
                MementoItem item = this.items.Find(i => i.Name == name);
                if (item == null)
                {
                    this.items.Add(new MementoItem { Name = name, Value = value });
                }
                else
                {
                    item.Value = value;
                }
            }
        }
    }
}
