/*
 * Signatures of the provider events raised when annotations are added, removed or changed.
 */
namespace TORLAFEN.Chart.Details
{
    public delegate void AddAnnotationEvent(IAutoAnnotation Annotation);

    public delegate void AnnotationEvent(IAutoAnnotationProvider Provider, string Tag, object Value);
}
