namespace PeldeVex
{
    public partial class MAPVXGisViewer
    {
    }
}
