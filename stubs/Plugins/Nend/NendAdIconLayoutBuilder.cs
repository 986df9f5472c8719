// Stand-in for the nend ad plug-in's icon layout builder (NendUnityPlugin.Layout).
// Each call keeps its value; values given without an icon index are kept under AllIcons.
using System.Collections.Generic;
using NendUnityPlugin.Common;

namespace NendUnityPlugin.Layout
{
    public enum ComplexUnit { PX, DP, SP }

    public class NendAdIconLayoutBuilder
    {
        public const int AllIcons = -1;

        public Common.Orientation OrientationValue;
        public ComplexUnit UnitValue = ComplexUnit.PX;
        public readonly Dictionary<int, int> GravityValues = new Dictionary<int, int>();
        public readonly Dictionary<int, float> MarginTopValues = new Dictionary<int, float>();
        public readonly Dictionary<int, float> MarginLeftValues = new Dictionary<int, float>();
        public readonly Dictionary<int, float> MarginRightValues = new Dictionary<int, float>();
        public readonly Dictionary<int, bool> TitleVisibleValues = new Dictionary<int, bool>();
        public readonly Dictionary<int, int> SizeValues = new Dictionary<int, int>();

        public NendAdIconLayoutBuilder Orientation(Common.Orientation orientation) { OrientationValue = orientation; return this; }
        public NendAdIconLayoutBuilder Unit(ComplexUnit unit) { UnitValue = unit; return this; }

        public NendAdIconLayoutBuilder Gravity(int index, int gravity) { GravityValues[index] = gravity; return this; }
        public NendAdIconLayoutBuilder Gravity(int gravity) => Gravity(AllIcons, gravity);

        public NendAdIconLayoutBuilder MarginTop(int index, float margin) { MarginTopValues[index] = margin; return this; }
        public NendAdIconLayoutBuilder MarginTop(float margin) => MarginTop(AllIcons, margin);

        public NendAdIconLayoutBuilder MarginLeft(int index, float margin) { MarginLeftValues[index] = margin; return this; }
        public NendAdIconLayoutBuilder MarginLeft(float margin) => MarginLeft(AllIcons, margin);

        public NendAdIconLayoutBuilder MarginRight(int index, float margin) { MarginRightValues[index] = margin; return this; }
        public NendAdIconLayoutBuilder MarginRight(float margin) => MarginRight(AllIcons, margin);

        public NendAdIconLayoutBuilder TitleVisible(int index, bool visible) { TitleVisibleValues[index] = visible; return this; }

        public NendAdIconLayoutBuilder Size(int index, int size) { SizeValues[index] = size; return this; }
    }
}
