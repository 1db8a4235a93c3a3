/*
 * Marker attribute for parameters, properties, fields or methods; it holds no data.
 */
using System;

namespace taldario.PDFCreator.Conversion.Jobs.Annotations
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Method)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}
