CREATE TABLE IF NOT EXISTS DisclaimerMessage (
    nId INT AUTO_INCREMENT PRIMARY KEY,
    sDisclaimerMessage VARCHAR(4000) NOT NULL
);

DROP PROCEDURE IF EXISTS stp_DisclaimerMessage;
CREATE PROCEDURE stp_DisclaimerMessage()
    SELECT sDisclaimerMessage FROM DisclaimerMessage ORDER BY nId;
