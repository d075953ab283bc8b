-- Sample data for trying the site: sign in as admin / admin123.
INSERT IGNORE INTO tbUserMaster (UserID, UserNm, Password, UserRole) VALUES (1, 'admin', SHA2('admin123', 256), 'Admin');
INSERT IGNORE INTO tbCustMaster (CustID, CustNm) VALUES (1, 'Acme Traders'), (2, 'Bharat Metals');
