// Stand-in for zkemkeeper.CZKEM, the interop name the files also create the terminal SDK object by;
// it is the same object as CZKEMClass.
namespace zkemkeeper
{
    public class CZKEM : CZKEMClass
    {
    }
}
