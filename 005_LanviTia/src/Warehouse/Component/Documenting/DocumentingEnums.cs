/*
 * Defines horizontal and vertical alignment choices and the kinds of table row: plain cell, header
 * or footer.
 */
namespace Warehouse.Component.Documenting {
    public enum HorizontalAlignment {
        Left,
        Center,
        Right
    }

    public enum TableRowType {
        Cell,
        Header,
        Footer
    }

    public enum VerticalAlignment {
        Top,
        Center,
        Bottom
    }
}
