// Stand-in for the Prime31 plugins: src only imports the namespace.
namespace Prime31
{
}
