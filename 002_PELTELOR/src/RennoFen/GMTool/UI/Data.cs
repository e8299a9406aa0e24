// The controls' files name this namespace in their using lines; none of its types is used here.
namespace RennoFen.UI.Data
{
}
