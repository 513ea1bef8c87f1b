CREATE TABLE IF NOT EXISTS InternalChatMessages (
    nMsgCode INT PRIMARY KEY,
    sAlphaChar VARCHAR(10),
    nErrorCode INT,
    nTimeStamp BIGINT,
    nActionCode INT,
    nUserNo INT,
    sSubject VARCHAR(255),
    nMessageLength INT,
    sMessage TEXT
);

DROP PROCEDURE IF EXISTS stp_GetInternalChatMessages;

CREATE PROCEDURE stp_GetInternalChatMessages(IN UserList TEXT, IN TimeStamp BIGINT)
    SELECT nMsgCode, sAlphaChar, nErrorCode, nTimeStamp, nActionCode, nUserNo, sSubject, nMessageLength, sMessage
    FROM InternalChatMessages
    WHERE FIND_IN_SET(nUserNo, UserList) AND nTimeStamp > TimeStamp
    ORDER BY nTimeStamp;
