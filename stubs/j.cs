// Stand-in for the C++ compiler's string-literal array types: zero-terminated byte arrays that
// the range helpers walk byte by byte.
namespace j
{
    internal struct ak { }
    internal struct al { }
    internal struct dt { }
    internal struct dw { }
    internal struct fz { }
    internal struct jg { }
    internal struct jm { }
    internal struct tn { }
}
