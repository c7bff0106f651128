/*
 * Checks that object-model values stay within their limits and that setting a target also sets the
 * actual value. A value that is out of range throws ArgumentOutOfRangeException and leaves the
 * earlier value as it was. The tests cover single floats, X/Y pairs checked per coordinate, float
 * and integer parameters, and a string parameter that reports only real changes.
 */
using System;
using System.Collections.Generic;
using Rendario.Common.Quantities;
using Xunit;

namespace Rendario.Applications.SAL.Infrastructure.Tests
{
    public class ObjectModelTests
    {
        [Fact]
        public void ControlItemFloatKeepsItsTargetWithinItsLimits()
        {
            var item = new ObjectModelControlItemFloat<Length>(null, "ElectronBeam.HorizontalFieldWidth",
                new Length(2), new Limits<Length>(new Length(1), new Length(3)));

            // The limits are inclusive, so both ends, 1 and 3, are accepted, and writing
            // TargetValue makes ActualValue follow.
            item.SetTargetValue(1, CallType.Synchronous);
            Assert.Equal(1, item.TargetValue.Value);
            item.TargetValue = new Length(3);
            Assert.Equal(3, item.ActualValue.Value);

            // 3.5 lies above and 0.5 below the limits, and after both failures the target is still
            // the 3 set before.
            Assert.Throws<ArgumentOutOfRangeException>(() => item.SetTargetValue(3.5, CallType.Synchronous));
            Assert.Throws<ArgumentOutOfRangeException>(() => item.TargetValue = new Length(0.5));
            Assert.Equal(3, item.TargetValue.Value);
        }

        [Fact]
        public void ControlItemFloatPairChecksXAndYEach()
        {
            var pair = new ObjectModelControlItemFloatPair<Length>(null, "ElectronBeam.BeamShift");

            // From what is accepted and rejected here, each coordinate must lie between 0 and 1;
            // 1.1 in X or -0.1 in Y is enough to refuse the whole pair.
            pair.SetTargetValue(new Length(0.5), new Length(1), CallType.Synchronous);
            Assert.Equal(0.5, pair.TargetValue.X.Value);
            Assert.Equal(1, pair.ActualValue.Y.Value);

            Assert.Throws<ArgumentOutOfRangeException>(() => pair.SetTargetValue(new Length(1.1), new Length(0.5), CallType.Synchronous));
            Assert.Throws<ArgumentOutOfRangeException>(() => pair.TargetValue = new Point<Length>(new Length(0.5), new Length(-0.1)));
            Assert.Equal(1, pair.TargetValue.Y.Value);

            var table = new ObjectModelControlItemFloatPairMemoryTable<Length>(null, "Stage.MemoryTable", "X", "Y");
            // The memory table keeps its values through an ObjectModelMemoryTable.
            Assert.IsType<ObjectModelMemoryTable>(table.Persistance);
        }

        [Fact]
        public void ParametersKeepTheirValueWithinTheirLimits()
        {
            var dwellTime = new ObjectModelParameterFloat<Time>(null, "ElectronBeam.Scanning.DwellTime");
            dwellTime.ActualValue = new Time(1);
            // 1 is accepted and 1.5 rejected for this dwell time, and the rejected write leaves 1
            // in place.
            Assert.Throws<ArgumentOutOfRangeException>(() => dwellTime.ActualValue = new Time(1.5));
            Assert.Equal(1, dwellTime.ActualValue.Value);

            // The frame count accepts 1 through 8, so 9 is rejected and the earlier 1 remains.
            var frames = new ObjectModelParameterInteger<Ratio>(null, "ElectronBeam.Frames", new Ratio(4), new Limits<Ratio>(new Ratio(1), new Ratio(8)));
            frames.ActualValue = new Ratio(1);
            Assert.Throws<ArgumentOutOfRangeException>(() => frames.ActualValue = new Ratio(9));
            Assert.Equal(1, frames.ActualValue.Value);
        }

        [Fact]
        public void StringParameterStartsAtItsNumberAndAnnouncesChanges()
        {
            // The number given to the constructor becomes the initial text "42"; writing "42"
            // again raises no event, so only "Secondary" is reported.
            var parameter = new ObjectModelParameterString(null, "Detector.Name", 42, new object());
            var seen = new List<string>();
            parameter.ActualValueChanged += (sender, e) => seen.Add(e.Value);

            Assert.Equal("42", parameter.ActualValue);
            parameter.ActualValue = "42";
            parameter.ActualValue = "Secondary";

            Assert.Equal("Secondary", parameter.ActualValue);
            Assert.Equal(new[] { "Secondary" }, seen);
        }
    }
}
