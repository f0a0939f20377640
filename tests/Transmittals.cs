/*
 * Resets the transmittal fixture to a known state. Every row of each listed table is deleted, then
 * one fixed data set is inserted. Tests that call Make therefore start from the same data,
 * whatever earlier tests changed.
 */
namespace CustomReportsInt.Tests
{
    /// <summary>Transmittal 50 of order 70 with three documents and TO/DL recipients; transmittal 51 with no documents.</summary>
    static class Transmittals
    {
        /// <summary>
        /// Tables are cleared in full before the inserts, so rows that other tests added to these
        /// tables are lost too.
        /// </summary>
        public static void Make()
        {
            // The tests rely on several links in this data. Users to1 and admin share discipline
            // code V1, which names vendor V1, and recipient kind 0 marks TO users while 2 marks
            // dl1 as DL. Customer C1 has a null ADDR2, order 70 has two order types, and both
            // transmittal types start without a template. Transmittal 51 has no documents and no
            // release date, and document 202's stored revision B is what the Excel test overrides.
            Db.Exec("DELETE FROM TRANSMITTAL_MST", "DELETE FROM TRANSMITTAL_TYPE_MSTR", "DELETE FROM TRANSMITTAL_CATEGORY_MSTR", "DELETE FROM SERVER_MST",
                "DELETE FROM TRANS_DOC_DET", "DELETE FROM DOC_INFO", "DELETE FROM INT_STAT_MSTR", "DELETE FROM DOC_SIZE_MSTR", "DELETE FROM ORDER_MASTER",
                "DELETE FROM ORDER_LINE_DET", "DELETE FROM ORDER_TYPE_MSTR", "DELETE FROM CUSTOMER_MSTR", "DELETE FROM USER_MSTR", "DELETE FROM TP_PROJECT_DET",
                "DELETE FROM TRANS_TO_CC_DL_DET", "DELETE FROM VENDOR_HDR_MST", "DELETE FROM SYS_CONFIG", "DELETE FROM LIFECYCLE_STATUS_MASTER",
                "DELETE FROM CUSTOM_CHAR_MSTR", "DELETE FROM FILE_STORE",
                "INSERT INTO TRANSMITTAL_CATEGORY_MSTR VALUES (1, 'Drawings')",
                "INSERT INTO TRANSMITTAL_TYPE_MSTR VALUES ('CLT', 'Client transmittal', NULL, 'CLIENT'), ('VND', 'Vendor transmittal', NULL, 'VENDOR')",
                "INSERT INTO SERVER_MST VALUES (1, 'Main')",
                "INSERT INTO USER_MSTR (LOGIN_NAME, USER_NAME, EXT_MAIL_ID, DESIGNATION, ADD1, ADD2, ADD3, PHONE, FAX, DISPLN_CODE, IS_ADMIN) VALUES " +
                "('admin', 'Ann Admin', 'ann@x.org', 'Engineer', '', '', '', '', '', 'V1', 1), ('pm', 'Paula Manager', 'paula@x.org', 'Project Manager', '', '', '', '', '', 'D1', 0), " +
                "('to1', 'Tom First', 'tom@acme.org', 'Buyer', 'Gate 2', 'Dock 3', '', '555-10', '555-11', 'V1', 0), ('to2', 'Tina Second', 'tina@acme.org', '', '', '', '', '', '', 'D1', 0), " +
                "('dl1', 'Dan List', 'dan@x.org', '', '', '', '', '', '', 'D1', 0)",
                "INSERT INTO CUSTOMER_MSTR (CUSTOMER_CODE, NAME, ADDR1, ADDR2, ADDR3, CITY, PHONE, FAX, EMAIL) VALUES " +
                "('C1', 'Acme Ltd', '1 Road', NULL, 'Suite 5', 'Springfield', '555-1', '555-2', 'info@acme.org')",
                "INSERT INTO ORDER_MASTER VALUES (70, 'ORD-70', 'Bridge', 'Bridge works', 'pm', 'Lead', 'C1')",
                "INSERT INTO ORDER_TYPE_MSTR VALUES (1, 'Civil'), (2, 'Mech')",
                "INSERT INTO ORDER_LINE_DET VALUES (70, 1), (70, 2)",
                "INSERT INTO TRANSMITTAL_MST (TRANS_ID, TRANS_REF_NO, TRANS_CATEGORY, TRANS_TYPE_CODE, TRANS_SERIES, ORDER_ID, TRANS_DESC, TRANS_STATUS, " +
                "RELEASED_BY, CREATED_BY, CREATED_ON, RELEASED_ON, TRANS_REMARKS, SERVER_ID, STATUS_CODE) VALUES " +
                "(50, 'TR-50', 1, 'CLT', 'S', 70, 'First issue', 1, 'admin', 'admin', '2024-01-05 09:00', '2024-01-06 10:00', 'Handle with care', 1, 'IFA'), " +
                "(51, 'TR-51', 1, 'CLT', 'S', 70, 'Empty', 0, NULL, 'admin', '2024-01-05 09:00', NULL, '', 1, NULL)",
                "INSERT INTO INT_STAT_MSTR VALUES ('IS1', 'Issued')",
                "INSERT INTO DOC_SIZE_MSTR VALUES ('A1', 'A1 sheet')",
                "INSERT INTO LIFECYCLE_STATUS_MASTER VALUES ('IFA', 'Issued for approval')",
                "INSERT INTO DOC_INFO (IDOC_ID, REVISION_NO, USER_REV_NO, DOC_NO, DOC_DESCRIPTION, SHEET_SIZE, CLIENT_DOC_NO, VENDOR_DOC_NO, ORDER_ID) VALUES " +
                "(201, 1, 'A', 'D-201', 'Plan', 'A1', 'C-201', 'V-201', 70), (202, 1, 'B', 'D-202', 'Section', 'A1', 'C-202', 'V-202', 70), " +
                "(203, 2, 'C', 'D-203', 'Detail', 'A1', 'C-203', 'V-203', 70)",
                "INSERT INTO TRANS_DOC_DET VALUES (50, 201, 1, 'A', 2, 'first', 'IS1', 'D-201', 'Plan', 'R1'), (50, 202, 1, 'B', 1, 'second', 'IS1', 'D-202', 'Section', 'R1'), " +
                "(50, 203, 2, 'C', 3, 'third', 'IS1', 'D-203', 'Detail', 'R1')",
                "INSERT INTO TRANS_TO_CC_DL_DET VALUES (50, 0, 'to1'), (50, 0, 'to2'), (50, 2, 'dl1')",
                "INSERT INTO VENDOR_HDR_MST VALUES ('V1', 'Vendor Co', 'Plant 1', 'Zone B', '', 'Metro', '555-30', '555-31', 'sales@vendor.org')",
                "INSERT INTO SYS_CONFIG VALUES ('Our Org', 'Main Street', '555-90', '555-91', 'office@org.org')");
        }
    }
}
