namespace Warehouse.Payments.Processors.Borica{
    /// <summary>
    /// Members are not in numeric order and one value is written in hex, so match codes by value,
    /// not by position.
    /// </summary>
    enum AbortReason {
        StopCustomer		            = 23,
	    TimeOutCustomer		            =	24,
	    RejectedByBorica		        =	8,
	    UnrecoverableProblem	        =	16,
	    TechnicalProblem		        =	7,
	    BadCurrency			            =	13,
	    TechnicalProblemInHost          =	15,
	    ProtocolProblem	                =	0x80,
	    NotCreditCard		            =	48,
    };

    /// <summary>
    /// Each value is the character code of one digit or letter. Casting to char gives that
    /// character back, and after '9' the sequence continues with 'A' (65), not 58.
    /// </summary>
    enum MessageFunction {
            Sale = '1',                          // [0x31/49]	 Sale
            CashBack = '2',                      // [0x32/50]	 Cash Back
            SalePlusCashBack = '3',              // [0x33/51]	 Sale + Cash Back
            SaleWithCardholderId = '4',          // [0x34/52]	 Sale with Cardholder Identification
            CashBackWithCardholderId = '5',      // [0x35/53]	 Cash Back with Cardholder Identification
            SalePlusCashBackWithCardholderId = '6',      // [0x36/54]	 Sale + Cash Back with Cardholder Identification
            SalePlusPointsWithCardholderId = '7',        // [0x37/55]	 Sale + Points with Cardholder Identification
            SalePlusCashBackPlusPointsWithCardholderId = '8',    // [0x38/56]	 Sale + Cash Back + Points with Cardholder Identification
            PointsWithCardholderId = '9',        // [0x39/57]	 Points with Cardholder Identification
            PayWithPointsWithCardholderId = 'A',         // [0x41/65]	 Pay with Points with Cardholder Identification
            PayWithPointsAsCashWithCardholderId = 'B',   // [0x42/66]	 Pay with Points as Cash with Cardholder Identification
            ClosePeriod = 'C',                   // [0x43/67]	 Close Period
            Installment = 'D'                    // [0x44/68]	 Installment
    }
}
