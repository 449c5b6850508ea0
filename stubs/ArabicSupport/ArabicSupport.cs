// Small replacement for the ArabicSupport plugin, written for this project: Tutorial.cs imports the namespace and calls nothing in it; a namespace needs a type to exist, hence the placeholder.
namespace ArabicSupport {
	internal static class ArabicSupportPlaceholder { }
}
