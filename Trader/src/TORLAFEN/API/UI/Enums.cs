namespace TORLAFEN.API.UI {
    // Types of limit orders...
    public enum LimitLevelOrderType {
        Limit, // Standard limit order
        MIT,   // Market-If-Touched
        Iceberg
    };

    // Types of stop orders...
    public enum StopLevelOrderType {
        Stop,        // Standard stop order
        TrailingStop // Trailing stop
    };

    // How to represent the exit level...
    public enum ExitLevelDisplayStyle {
        Points,
        Ticks,
        Price,
        PnL
    };
}
