using Algorithm;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>The calculations that the screens rest on, through their public calls.</summary>
    public class AlgorithmTests
    {
        /// <summary>
        /// Checks the section, unit, rounding, weight, wire rope and interpolation routines by
        /// calling them directly and comparing numbers and the Chinese result strings the screens
        /// display. MathTools and UnitTools settings are static and shared by every test, so
        /// parallel runs are turned off. The constructor resets them before each test, and a test
        /// may then change them for its own case.
        /// </summary>
        public AlgorithmTests()
        {
            // xUnit builds a new instance for each test, so these defaults are restored even after
            // a test such as UnitConversion has changed them.
            MathTools.Decimal = 2;
            UnitTools.SectionSizeUnit = LengthUnit.mm;
            UnitTools.SectionAreaUnit = LengthUnit.cm;
            UnitTools.SectionPropertyUnit = LengthUnit.cm;
            UnitTools.MassUnit = MassUnit.kg;
        }

        [Fact]
        public void RectangleProperties()
        {
            double[] r = SectionCalculation.rectanglePropertyCalculate(100, 200);
            // A 100 by 200 rectangle gives A = 20000, y = 200/2 = 100, I = 100·200³/12 =
            // 66666666.67, W = I/y = 666666.67 and i = √(I/A) = √3333.33 = 57.74.
            Assert.Equal(new[] { 20000, 100, 66666666.67, 666666.67, 57.74 }, System.Array.ConvertAll(r, v => MathTools.Round(v)));
            Assert.Equal("截面面积A=20000mm²\n截面边缘至主轴的距离y=100mm\n对主轴的惯性矩I=66666666.67mm^4\n截面抵抗矩W=I/y=666666.67mm³\n回转半径i=57.74mm",
                SectionCalculation.outputPropertyResults(r, true));
        }

        [Fact]
        public void UnitConversion()
        {
            UnitTools.SectionSizeUnit = LengthUnit.cm;
            UnitTools.SectionPropertyUnit = LengthUnit.mm;
            UnitTools.SectionAreaUnit = LengthUnit.inch;
            UnitTools.MassUnit = MassUnit.t;
            // With sizes in cm, 25 mm becomes 2.5. A fourth power goes from cm to mm as 10⁴,
            // 6.4516 cm² is one square inch, and 1000 kg is one tonne.
            Assert.Equal(2.5, UnitTools.ConvertLength(25, LengthUnit.mm), 9);
            Assert.Equal(10000, UnitTools.ConvertLength4(1), 9);
            Assert.Equal(1, UnitTools.ConvertLength2(6.4516), 6);
            Assert.Equal(1, UnitTools.ConvertMass(1000), 9);
            Assert.Equal("in", UnitTools.SectionAreaUnitStr);
        }

        [Fact]
        public void RoundingKeepsOrDropsTrailingZeros()
        {
            MathTools.Decimal = 1;
            // 0.25 to one decimal gives 0.3, so halves round away from zero rather than to even.
            // The true flag drops trailing zeros, as "2" against "2.0" shows.
            Assert.Equal("0.3", MathTools.RoundStr(0.25, true));
            Assert.Equal("2.0", MathTools.RoundStr(2, false));
            Assert.Equal("2", MathTools.RoundStr(2, true));
            // 150.9 gives 1/150, so the denominator is cut down rather than rounded to 151.
            Assert.Equal("1/150", MathTools.FractionStr(150.9));
        }

        [Fact]
        public void WeightOfALength()
        {
            // 2 × 33.07 = 66.14 kg, and 0.06614 t is shown to two decimals as 0.07.
            Assert.Equal("该型材重量为\n2x33.07\n=66.14kg\n=0.07吨", WeightCalculation.weightCalculateStr(2, 33.07));
            Assert.Equal(4.22, MathTools.Round(WeightCalculation.steelPipeWeightCalculate(60, 3)));
        }

        [Fact]
        public void WireRopeWeightAndBreakingForce()
        {
            WireRopeCalculation rope = new WireRopeCalculation();
            Assert.Equal("参考重量：35.1 kg/100m\n\n最小破断拉力：58.8 kN",
                rope.resultOutput(4, WireRopeCalculation.WireRopeMaterial.NaturalFiber, 1770, 10, 8, 40));
            // A diameter of 50 falls outside the range the standard covers, so the output opens
            // with a warning instead of the two values.
            Assert.StartsWith("注意：输入的直径D在规范规定以外",
                rope.resultOutput(4, WireRopeCalculation.WireRopeMaterial.SteelCore, 1770, 50, 8, 40));
            Assert.Equal(1230, WireRopeCalculation.processNumber(1234.5));
        }

        [Fact]
        public void InterpolationClampsAtTheEnds()
        {
            InterpolationTools table = new InterpolationTools();
            table.setParas(0, 10, 20);
            table.setValues(1, 3, 4);
            // 2.5 lies a quarter of the way from 0 to 10, so 1 + 0.25·(3 − 1) = 1.5. 15 lies
            // halfway from 10 to 20, giving 3.5. Inputs beyond either end return the end values 1
            // and 4.
            Assert.Equal(1.5, table.getValue(2.5), 9);
            Assert.Equal(3.5, table.getValue(15), 9);
            Assert.Equal(1, table.getValue(-5));
            Assert.Equal(4, table.getValue(99));
        }

        [Fact]
        public void SlendernessAndShiftedInertiaNameTheirAxis()
        {
            Assert.Equal("计算长细比为\nλ<size=30> y </size>=l<size=30> 0 </size>/i<size=30> y </size>\n=150",
                SectionCalculation.slendernessRatioCalculateStr(2, 3, 2));
            // Ix' = 10 + 4·5² = 110.
            Assert.Equal("Ix'=Ix+Ac²\n=110cm^4", SectionCalculation.momentOfInertiaMoveCalculateStr(1, 10, 4, 5));
        }
    }
}
