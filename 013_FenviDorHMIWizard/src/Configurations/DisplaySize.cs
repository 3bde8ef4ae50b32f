using System;

namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// 显示分辨率（宽 X × 高 Y，像素），取自 HMI_index.cfg 的 DisplaySizeX/DisplaySizeY。
    /// 按像素数排序，分辨率相同即相等。
    /// </summary>
    public class DisplaySize : IComparable<DisplaySize>, IEquatable<DisplaySize>
    {
        /// <summary>
        /// 0×0：向导的分辨率筛选用它表示“全部分辨率”。
        /// </summary>
        public DisplaySize()
        {
        }

        public DisplaySize(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; set; }

        public int Y { get; set; }

        public int Width
        {
            get { return X; }
        }

        public int Height
        {
            get { return Y; }
        }

        public string Name
        {
            get { return X + "*" + Y; }
        }

        public int CompareTo(DisplaySize other)
        {
            if (other == null)
            {
                return 1;
            }
            int result = (X * Y).CompareTo(other.X * other.Y);
            return result != 0 ? result : X.CompareTo(other.X);
        }

        public bool Equals(DisplaySize other)
        {
            return other != null && X == other.X && Y == other.Y;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DisplaySize);
        }

        public override int GetHashCode()
        {
            return X * 397 ^ Y;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
