/*
 * Contract that receives the new width and height, both as doubles.
 */
namespace ServerManagerLibrary
{
    public interface ISizeChanged
    {
        void SizeChanged(double width, double height);
    }
}
