-- 留言板数据库（MariaDB）：库、用户、表与分页存储过程，已有的不再创建
CREATE DATABASE IF NOT EXISTS guestbook CHARACTER SET utf8mb4 COLLATE utf8mb4_unicode_ci;
CREATE USER IF NOT EXISTS 'guestbook'@'localhost' IDENTIFIED BY 'guestbook';
GRANT ALL PRIVILEGES ON guestbook.* TO 'guestbook'@'localhost';
USE guestbook;

CREATE TABLE IF NOT EXISTS guestbook (
	id INT AUTO_INCREMENT PRIMARY KEY,
	name VARCHAR(50),
	sex VARCHAR(10),
	email VARCHAR(100),
	title VARCHAR(200),
	content LONGTEXT,
	lastip VARCHAR(50),
	addtime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
	hit INT NOT NULL DEFAULT 0,
	replycount INT NOT NULL DEFAULT 0
);

-- name 为 NULL 是网友回复，'admin' 是管理员回复；body 是所回复留言的 id
CREATE TABLE IF NOT EXISTS reply (
	id INT AUTO_INCREMENT PRIMARY KEY,
	name VARCHAR(50),
	body INT NOT NULL,
	huifu TEXT,
	lastip VARCHAR(50),
	replytime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- 取查询 SQL 按 Sort 排序后的第 Page 页（每页 RecsPerPage 条），ID 为主键字段，排序相同时按它排定
DELIMITER //
CREATE PROCEDURE IF NOT EXISTS up_GetRecordFromPage(IN `SQL` VARCHAR(4000), IN Page INT, IN RecsPerPage INT, IN ID VARCHAR(255), IN Sort VARCHAR(255))
BEGIN
	SET @pageSql = CONCAT('SELECT * FROM (', `SQL`, ') AS t ORDER BY ', Sort, ', ', ID, ' LIMIT ?, ?');
	SET @skip = (Page - 1) * RecsPerPage, @take = RecsPerPage;
	PREPARE pageStmt FROM @pageSql;
	EXECUTE pageStmt USING @skip, @take;
	DEALLOCATE PREPARE pageStmt;
END //
DELIMITER ;
