// Namespaces the game's files import without using a type of them.
namespace Asset
{
}
