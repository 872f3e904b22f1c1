// Stand-in for Boo.Lang's List, which PreMissile imports from Unity's Boo runtime: a List<T>.
namespace Boo.Lang
{
    public class List<T> : System.Collections.Generic.List<T> { }
}
