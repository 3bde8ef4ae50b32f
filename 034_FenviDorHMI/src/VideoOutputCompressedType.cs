/*
 * Lists the video output compression formats; MJPEG is the only member.
 */
namespace FenviDor.HMI
{
    public enum VideoOutputCompressedType
    {
        MJPEG
    }
}
