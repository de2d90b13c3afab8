namespace Microsoft.Office.Core
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Ends at msoSlicer, whereas Office's MsoShapeType also defines later members such as
    /// msoWebVideo and msoGraphic; here such values exist only as undefined numbers.
    /// </summary>
    public enum MsoShapeType
    {
        msoShapeTypeMixed                                    = -2,
        msoAutoShape                                         = 1,
        msoCallout                                           = 2,
        msoChart                                             = 3,
        msoComment                                           = 4,
        msoFreeform                                          = 5,
        msoGroup                                             = 6,
        msoEmbeddedOLEObject                                 = 7,
        msoFormControl                                       = 8,
        msoLine                                              = 9,
        msoLinkedOLEObject                                   = 10,
        msoLinkedPicture                                     = 11,
        msoOLEControlObject                                  = 12,
        msoPicture                                           = 13,
        msoPlaceholder                                       = 14,
        msoTextEffect                                        = 15,
        msoMedia                                             = 16,
        msoTextBox                                           = 17,
        msoScriptAnchor                                      = 18,
        msoTable                                             = 19,
        msoCanvas                                            = 20,
        msoDiagram                                           = 21,
        msoInk                                               = 22,
        msoInkComment                                        = 23,
        msoSmartArt                                          = 24,
        msoSlicer                                            = 25
    }
}
