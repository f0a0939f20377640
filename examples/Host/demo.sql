-- A little data for trying the host: logins, templates, a report, transmittal 50 of order 70 with two
-- documents, and a custom layout (Layout.xsd, Layout.rdlc) with its field mapping.
INSERT INTO USER_MSTR (LOGIN_NAME, USER_NAME, EXT_MAIL_ID, DISPLN_CODE, ORIGIN_CODE, DESIGNATION, IS_ADMIN) VALUES
  ('admin', 'Administrator', 'admin@example.org', 'D1', 'I', 'Engineer', 1), ('guest', 'Guest', NULL, 'D1', 'I', NULL, 0),
  ('pm', 'Paula Manager', 'paula@example.org', 'D1', 'I', 'Project Manager', 0), ('to1', 'Tom Client', 'tom@example.org', 'D1', 'I', NULL, 0);
INSERT INTO DISCIPLINE_MSTR VALUES ('D1', 'Design');
INSERT INTO DOC_ORG_MSTR VALUES ('I', 'Internal');
INSERT INTO REPORT_MST (REPORT_ID, REPORT_NAME) VALUES (1, 'Transmittals');
INSERT INTO TEMPLATE_MST (TEMPLATE_ID, FILE_ID, TEMPLATE_NAME, REPORT_HEADER_PRESENT, REPORT_FOOTER_PRESENT, PAGE_FOOTER_PRESENT)
  VALUES (1, 0, 'Letter', 1, 0, 1);

INSERT INTO CUSTOMER_MSTR (CUSTOMER_CODE, NAME, ADDR1, CITY, PHONE, EMAIL) VALUES ('C1', 'Acme Ltd', '1 Road', 'Springfield', '555-1', 'info@example.org');
INSERT INTO ORDER_MASTER VALUES (70, 'ORD-70', 'Bridge', 'Bridge works', 'pm', 'Lead', 'C1');
INSERT INTO ORDER_TYPE_MSTR VALUES (1, 'Civil');
INSERT INTO ORDER_LINE_DET VALUES (70, 1);
INSERT INTO TRANSMITTAL_CATEGORY_MSTR VALUES (1, 'Drawings');
INSERT INTO TRANSMITTAL_TYPE_MSTR VALUES ('CLT', 'Client transmittal', NULL, 'CLIENT');
INSERT INTO SERVER_MST VALUES (1, 'Main');
INSERT INTO LIFECYCLE_STATUS_MASTER VALUES ('IFA', 'Issued for approval');
INSERT INTO TRANSMITTAL_MST (TRANS_ID, TRANS_REF_NO, TRANS_CATEGORY, TRANS_TYPE_CODE, ORDER_ID, TRANS_DESC, TRANS_STATUS,
  RELEASED_BY, CREATED_BY, CREATED_ON, RELEASED_ON, SERVER_ID, STATUS_CODE)
  VALUES (50, 'TR-50', 1, 'CLT', 70, 'First issue', 1, 'admin', 'admin', '2024-01-05 09:00', '2024-01-06 10:00', 1, 'IFA');
INSERT INTO INT_STAT_MSTR VALUES ('IS1', 'Issued');
INSERT INTO DOC_SIZE_MSTR VALUES ('A1', 'A1 sheet');
INSERT INTO DOC_INFO (IDOC_ID, REVISION_NO, USER_REV_NO, DOC_NO, DOC_DESCRIPTION, SHEET_SIZE, CLIENT_DOC_NO, ORDER_ID) VALUES
  (201, 1, 'A', 'D-201', 'Plan', 'A1', 'C-201', 70), (202, 1, 'B', 'D-202', 'Section', 'A1', 'C-202', 70);
INSERT INTO TRANS_DOC_DET VALUES (50, 201, 1, 'A', 2, 'first', 'IS1', 'D-201', 'Plan', 'R1'), (50, 202, 1, 'B', 1, 'second', 'IS1', 'D-202', 'Section', 'R1');
INSERT INTO TRANS_TO_CC_DL_DET VALUES (50, 0, 'to1');

INSERT INTO RPT_TEMPLATE_MST VALUES (1, 'Transmittal layout');
INSERT INTO RPT_TEMPLATE_DET (TEMPLATE_ID, RDLC_FILE_ID, MAIN_RDLC, RDLC_FILE_NAME) VALUES (1, 1, 1, 'Layout.rdlc');
INSERT INTO RPT_XSD_MST VALUES (1, 1, 'Layout.xsd', 'DOC_NO', 'Document number'), (2, 1, 'Layout.xsd', 'REV', 'Revision'),
  (3, 1, 'Layout.xsd', 'TITLE', 'Title');
INSERT INTO RPT_ALL_FIELDS_LIST VALUES (1, 1, 'DOC_NO', 'Document number'), (1, 2, 'USER_REV_NO', 'Revision'), (1, 3, 'DOC_DESCRIPTION', 'Title');
INSERT INTO RPT_TEMPLATE_MAP (RPT_TEMPLATE_ID, REPORT_ID, TEMPLATE_ID, RPT_TEMP_DESCR) VALUES (1, 1, 1, 'Transmittal print');
INSERT INTO RPT_FIELD_MAP VALUES (1, 1, 1, NULL, NULL, 0), (1, 2, 2, NULL, NULL, 0), (1, 3, 3, NULL, NULL, 0);
INSERT INTO CLASS_MSTR VALUES (1, 'Drawing');
INSERT INTO CHAR_MSTR VALUES (1, 'Colour');
INSERT INTO CLASS_CHAR_MSTR VALUES (1, 1);
